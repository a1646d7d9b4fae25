namespace BRINENOR.Common.DAL
{
    /// <summary>
    /// Members have implicit values in declaration order, so inserting or reordering a key shifts
    /// every later value; append new keys at the end to keep the client and server agreeing on each
    /// number.
    /// </summary>
    public enum ServerAccessKeys
    {
        /// <summary>
        /// FUNC GET (Paged)
        /// Input:<see cref="IPageRangeCommandParameters"/>
        /// Output:<see cref="IPossibleMatchingProfiles"/>
        /// </summary>
        GetPossibleMatchingPersons, // FindShows
        /// <summary>
        /// ACTION GET
        /// InputOutput:<see cref="IMyUserProfile"/>
        /// </summary>
        GetMyUserProfile,
        /// <summary>
        /// ACTION GET
        /// InputOutput:<see cref="IMyUserInfo"/>
        /// </summary>
        GetMyUserInfo,
        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IOtherUserProfileGetCommandParameters"/>
        /// Output:<see cref="IOtherUserProfile"/>
        /// </summary>
        GetOtherUserProfile, // GetShowById
        /// <summary>
        /// ACTION GET
        /// Input:<see cref="ILoginCommandParameters"/>
        /// </summary>
        Login,
        /// <summary>
        /// ACTION GET
        /// InputOutput:<see cref="IMatchesCriteria"/>
        /// </summary>
        GetMatchCriteria, // GetLikes
        /// <summary>
        /// ACTION PUT
        /// InputOutput:<see cref="IMatchesCriteria"/>
        /// </summary>
        PutMatchCriteria, // UpdateLikes

        /// <summary>
        /// ACTION PUT
        /// Input:<see cref="IOwnUserProfileStoreCommandParameters"/>
        /// </summary>
        PutOwnUserProfile,
        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// </summary>
        MatchOtherUser, // PutLike

        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// </summary>
        UnmatchOtherUser, // RemoveLike
        /// <summary>
        /// FUNC GET (Paged)
        /// Input:<see cref="IPageRangeCommandParameters"/>
        /// Output:<see cref="IMatchedProfileCollection"/>
        /// </summary>
        GetMyMatches, //GetMyLikes

        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// Output:<see cref="ISendStarResponse"/>
        /// </summary>
        SendStar, // GetHeard = Proposal
        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// Output:<see cref="ISendStarResponse"/>
        /// </summary>
        AcceptStar, // PutHeard = Acceptation
        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// Output:<see cref="ISendStarResponse"/>
        /// </summary>
        RejectStar, // RemoveHeard = DeclineProposal

        /// <summary>
        /// ACTION GET
        /// Input:<see cref="ISendStarCommandParameters"/>  --> <see cref="IMatchingCommandParameters"/>
        /// Output: <see cref="IMatchStar"/>
        /// </summary>
        GetStar,

        /// <summary>
        /// ACTION POST
        /// Input:<see cref="IChatCommandParameters"/>
        /// </summary>
        PostChatMessage, // Post content to the chat.
        /// <summary>
        /// FUNC GET
        /// InputOutput: <see cref="IChatMessages"/>
        /// </summary>
        GetChatMessages, // Get a list of messages in the other users chat.
        /// <summary>
        /// FUNC POST
        /// InputOutput: <see cref="IAdminChatMessage"/>
        /// </summary>
        PostAdminMessage,


        /// <summary>
        /// FUNC GET.
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="IBoats"/>
        /// </summary>
        GetBoats,
        /// <summary>
        /// FUNC PUT.
        /// Input:<see cref="IBoatCommandParameters"/>
        /// Output:<see cref="IMyUserBoat"/>
        /// </summary>
        AddBoat,
        /// <summary>
        /// FUNC DELETE.
        /// Input:<see cref="IBoatCommandParameters"/>
        /// Output:<see cref="IMyUserBoat"/>
        /// </summary>
        RemoveBoat,
        /// <summary>
        /// FUNC POST.
        /// Input:<see cref="IBoatCommandParameters"/>
        /// Output:<see cref="IMyUserBoat"/>
        /// </summary>
        UpdateBoat,

        /// <summary>
        /// FUNC GET.
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="ICars"/>
        /// </summary>
        GetCars,
        /// <summary>
        /// FUNC PUT.
        /// Input:<see cref="ICarCommandParameters"/>
        /// Output:<see cref="IMyUserCar"/>
        /// </summary>
        AddCar,
        /// <summary>
        /// FUNC DELETE.
        /// Input:<see cref="ICarCommandParameters"/>
        /// Output:<see cref="IMyUserCar"/>
        /// </summary>
        RemoveCar,
        /// <summary>
        /// FUNC POST.
        /// Input:<see cref="ICarCommandParameters"/>
        /// Output:<see cref="IMyUserCar"/>
        /// </summary>
        UpdateCar,

        /// <summary>
        /// FUNC GET.
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="IZones"/>
        /// </summary>
        GetZones,
        /// <summary>
        /// ACTION DELETE
        /// Input:<see cref="IRemoveZoneCommandParameters"/>
        /// </summary>
        RemoveZone,
        /// <summary>
        /// FUNC POST.
        /// Input:<see cref="IAddZoneCommandParameters"/>
        /// Output:<see cref="IZone"/>
        /// </summary>
        AddZone,

        /// <summary>
        /// ACTION Post
        /// Input:<see cref="ICurrentPositionCommandParameters"/>
        /// </summary>
        SetCurrentPosition,


        /// <summary>
        /// FUNC GET OR POST
        /// Input:<see cref="ILoginCommandParameters"/>
        /// Output:<see cref="IUserDetails"/>
        /// OBSOLETE
        /// </summary>
        GetUserDetails, // Login is used.

        /// <summary>
        /// ACTION GET
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// </summary>
        RejectOtherUser, // PutShow
        /// <summary>
        /// FUNC GET
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="IMultimediaFiles"/>
        /// </summary>
        GetFacebookPictures, // GetFacebookShows

        /// <summary>
        /// FUNC POST
        /// Input:<see cref="IUpdateMultimediaFilesCommandParameters"/>
        /// </summary>
        UpdatePhotos,
        /// <summary>
        /// FUNC POST
        /// Input:<see cref="ISwapMultimediaFilesCommandParameters"/>
        /// </summary>
        SwapMultimedia,
        /// <summary>
        /// FUNC GET
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="IMultimediaFiles"/>
        /// </summary>
        GetPhotos, // GetImages

        /// <summary>
        /// FUNC GET
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="IMultimediaFiles"/>
        /// </summary>
        GetFacebookVideos, // GetFacebookShows


        /// <summary>
        /// FUNC POST
        /// Input:<see cref="IUpdateMultimediaFilesCommandParameters"/>
        /// </summary>
        UpdateVideos, // PostImage
        /// <summary>
        /// FUNC GET
        /// Input:<see cref="ICommandParameters"/>
        /// Output:<see cref="IMultimediaFiles"/>
        /// </summary>
        GetVideos, // GetImages


        /// <summary>
        /// ACTION GET/POST
        /// Input:<see cref="IReportUserCommandParameters"/>
        /// </summary>
        DeleteUser,


        /// <summary>
        /// FUNC POST
        /// Input:<see cref="ICommandParameters"/>
        /// InputOutput:<see cref="INoviceItems"/>
        /// </summary>
        GetNoviceItems,
        /// <summary>
        /// FUNC POST
        /// Input:<see cref="ICommandParameters"/>
        /// InputOutput:<see cref="INoviceItems"/>
        /// </summary>
        PostNoviceItems,

        /// <summary>
        /// ACTION PUT
        /// Input:<see cref="IMatchingCommandParameters"/>
        /// </summary>
        UnRejectOtherUser, //UnPutShow

        /// <summary>
        /// ACTION POST
        /// Input/Output:<see cref="ICreateOperatorCommandParameters"/>
        /// </summary>
        CreateOperator,

        /// <summary>
        /// FUNC GET (Paged)
        /// Input:<see cref="IPageRangeCommandParameters"/>
        /// Output:<see cref="ISimpleUserProfileList"/>
        /// </summary>
        RejectedPersons,

        /// <summary>
        /// FUNC GET
        /// Input:<see cref="IGetOperatorsCommandParameters"/>
        /// Output:<see cref="IOperators"/>
        /// </summary>
        GetOperators,
        /// <summary>
        /// FUNC GET
        /// Input:<see cref="IGetMatchRequestsCommandParameters"/>
        /// Output:<see cref="IMatches"/>
        /// </summary>
        GetMatchRequests,

        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="ICreateOperatorCommandParameters"/>
        /// </summary>
        UpdateOperator,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="IGetChatItems"/>
        /// </summary>
        GetChatItems,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="IAdminChatMessages"/>
        /// </summary>
        GetAdminMessages,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="IAdminMessageType"/>
        /// </summary>
        GetAdminMessageTypes,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="IMyUserProfileDetails"/>
        /// </summary>
        GetEthnicityTypes,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="IMyUserProfileDetails"/>
        /// </summary>
        GetRelationshipStatusTypes,

        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IOtherUserProfileGetCommandParameters"/>
        /// </summary>
        GetUserProfile,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IReportUserCommandParameters"/>
        /// </summary>
        GetQuarantineData,
        /// <summary>
        /// ACTION GET 
        /// Input/Output:<see cref="IBanUserCommandParameters"/>
        /// </summary>
        BanUser, // Used to be ReportUser
        /// <summary>
        /// ACTION GET 
        /// Input/Output:<see cref="ICommandParameters"/>
        /// </summary>
        RemoveQuarantine,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IGetAdminChatItems"/>
        /// </summary>
        GetAdminChatItems,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="ITakeAdminOwnershipCommandParameters"/>
        /// </summary>
        TakeOwnership,
        /// <summary>
        /// ACTION POST
        /// Input/Output:<see cref="ICloseAdminCaseCommandParameters"/>
        /// </summary>
        CloseCase,
        /// <summary>
        /// FUNC POST
        /// Input/Output:<see cref="IChatCommandParameters"/>
        /// </summary>
        SendChatMessage,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IRemoveOperatorCommandParameters"/>
        /// </summary>
        RemoveOperator,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IChangePasswordCommandParameters"/>
        /// </summary>
        ChangePassword,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="ICommandParameters"/>
        /// </summary>
        GetStatistics,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="ICommandParameters"/>
        /// </summary>
        CheckAccessToken,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IVerifyPurchase"/>
        /// </summary>
        VerifySubscription,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="ISingleMatchCommandParameters"/>
        /// </summary>
        GetAdminChatMessages,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IInfoMessageCommandParameters"/>
        /// </summary>
        PostInfoMessage,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="ICommandParameters"/>
        /// </summary>
        GetCurrentInfoMessage,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IInfoMessageCommandParameters"/>
        /// </summary>
        GetInfoMessages,


        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IDebugInfoCommandParameters"/>
        /// </summary>
        PostDebugInfo,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IDebugInfoCommandParameters"/>
        /// </summary>
        GetDebugInfo,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IMatchCommandParameters"/>
        /// </summary>
        AcceptMatch,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IMatchCommandParameters"/>
        /// </summary>
        AbortMatchAccept,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IAvailableSubscriptionByPhoneIdCommandParameters"/>
        /// </summary>
        GetAvailableSubscriptionTypes,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IVerifyConfigurationCommandParameters"/>
        /// </summary>
        GetConfiguration,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IGetAdminChatItemsAllUsers"/>
        /// </summary>
        GetAdminChatItemsAllUsers,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IGetAdminChatItemsAllUsers"/>
        /// </summary>
        PostCountriesList,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IGetAdminChatItemsAllUsers"/>
        /// </summary>
        GetCountries,
        /// <summary>
        /// FUNC GET 
        /// Input/Output:<see cref="IGetTempMediaBlobUrlCommandParameters"/>
        /// </summary>
        GetTempMediaBlobUrl,
        /// <summary>
        /// FUNC POST 
        /// Input/Output:<see cref="IUpdateMediaCommandParams"/>
        /// </summary>
        UpdateMedia,

        /// <summary>
        /// FUNC POST
        /// Input:<see cref="IGetCreateAccountCommandParams"/>
        /// Output:<see cref="IGetCreateAccountResult"/>
        /// </summary>
        CreateAccount,
        /// <summary>
        /// FUNC POST
        /// Input:<see cref="IGetActivateAccountCommandParams"/>
        /// Output:<see cref="IGetActivateAccountResult"/>
        /// </summary>
        ActivateAccount,
        /// <summary>
        /// FUNC PUT
        /// Input:<see cref="IGetActivateAccountLinkToExistingCommandParams"/>
        /// Output:<see cref="IGetActivateAccountLinkToExistingResult"/>
        /// </summary>
        ActivateAccountLinkToExisting,
        /// <summary>
        /// FUNC PUT
        /// Input:<see cref="IGetRecoverPasswordResult"/>
        /// Output:<see cref="IGetActivateAccountLinkToExistingResult"/>
        /// </summary>
        RecoverPassword,

        /// <summary>
        /// FUNC PUT
        /// Input:<see cref="IGetRecoverPasswordSetNewCommandParams"/>
        /// Output:<see cref="IGetRecoverPasswordSetNewResult"/>
        /// </summary>
        RecoverPasswordSetNew,

        /// <summary>
        /// FUNC PUT
        /// Input:<see cref="ISetNewPasswordCommandParams"/>
        /// Output:<see cref="IGetSetNewPasswordResult"/>
        /// </summary>
        SetNewPassword,

        /// <summary>
        /// FUNC PUT
        /// Input:<see cref="IDeleteMultimediaCommandParams"/>
        /// Output:<see cref="IDeleteMultimediaResult"/>
        /// </summary>
        DeleteMultimedia
    }
}
