/*
 * Builds absolute request URLs for the app's server endpoints from one base address chosen at
 * construction. The base comes either from the static ServerUrls table, looked up by a
 * ServerUrlType, or from a caller-supplied string that is matched back to a known type when
 * possible. Each endpoint property or method passes a relative table or controller path, a
 * ServerAccessKeys value and any query arguments to BuildUrl. BuildUrl joins them onto WebSiteUrl
 * together with the API version parameter. WebSiteUrl and CurrentUrlType are written only by the
 * constructors, so an instance keeps one base for its lifetime.
 */
namespace BRINENOR.Common.Models
{
	using System;
	using System.Collections.Generic;
	using BRINENOR.Common.DAL;
    using System.Globalization;

	
    public class ServerAccess
    {
        /// <summary>
        /// Names the known server deployments. Each member other than UnKnown has an entry in
        /// ServerUrls, and UnKnown marks a base URL that matched none of them.
        /// </summary>
        public enum ServerUrlType
        {
            /// <summary>
            /// Has no ServerUrls entry and SetWebsiteUrl rejects it, so only the string
            /// constructor's fallback assigns it.
            /// </summary>
            UnKnown=-1,

            Production = 0,
            IntegrationTest = 1,
            PreRelease = 2,
            FbReview = 3,
            AppleReview = 4,
            Version37 = 5,
            Apr_2018_1=6,
            Apr_2018_2=7,
            May_2018_1=8,
            Jun_2018_1=9,
            Jul_2018_1=10,
            Aug_2018_1=11,
            Sep_2018_1 = 12,
        }

        /// <summary>
        /// Filled once by the static constructor before any instance exists; the string constructor
        /// scans it to recognise known base URLs.
        /// </summary>
        public static Dictionary<ServerUrlType, string> ServerUrls { get; } = new Dictionary<ServerUrlType, string>();
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each ServerUrlType can be registered only
        /// once here.
        /// </summary>
        static ServerAccess()
        {
            ServerUrls.Add(ServerUrlType.Production, "https://appserver.example/");
            ServerUrls.Add(ServerUrlType.IntegrationTest, "https://appserver-integration.example/");
            ServerUrls.Add(ServerUrlType.PreRelease, "https://appserver-pre-release.example/");
            ServerUrls.Add(ServerUrlType.FbReview, "https://appserver-fb.example/");
            ServerUrls.Add(ServerUrlType.AppleReview, "https://appserver-apple.example/");
            ServerUrls.Add(ServerUrlType.Version37, "https://appserver-mar-2018-1.example/");
            ServerUrls.Add(ServerUrlType.Apr_2018_1, "https://appserver-apr-2018-1.example/");
            ServerUrls.Add(ServerUrlType.Apr_2018_2, "https://appserver-apr-2018-2.example/");
            ServerUrls.Add(ServerUrlType.May_2018_1, "https://appserver-prod-may-2018-1.example/");
            ServerUrls.Add(ServerUrlType.Jun_2018_1, "https://appserver-prod-jun-2018-1.example/");
            // Some entries have no trailing slash. SetWebsiteUrl and the string constructor both
            // append one, so stored values may end either way.
            ServerUrls.Add(ServerUrlType.Jul_2018_1, "https://appserver-prod-jul-2018-1.example");
            ServerUrls.Add(ServerUrlType.Aug_2018_1, "https://appserver-prod-aug-2018-1.example");
            ServerUrls.Add(ServerUrlType.Sep_2018_1, "https://appserver-prod-sep-2018-1.example");
        }

        /// <summary>
        /// Delegates to the type-based constructor with a fixed deployment, so a default instance
        /// takes its base from ServerUrls.
        /// </summary>
        public ServerAccess()
            : this(ServerUrlType.Sep_2018_1)
        { 
        }

        /// <summary>
        /// Throws ArgumentException for UnKnown, via SetWebsiteUrl.
        /// </summary>
        public ServerAccess(ServerUrlType serverUrlType)
        {
            SetWebsiteUrl(serverUrlType);
        }

        /// <summary>
        /// Accepts any base URL; a null url throws on EndsWith before any matching takes place.
        /// </summary>
        public ServerAccess(string url)
        {
            // Normalising to one trailing slash first lets a base given without it still match a
            // known entry and keeps relative paths joinable: a base X becomes X/ and then
            // X/tables/UserProfile.
            if (!url.EndsWith("/"))
            {
                url += "/";
            }

            // Check if this match any known server URL, then select that one
            foreach (var pair in ServerUrls)
            {
                // Known entries are normalised the same way before comparing, because some are
                // stored without the slash.
                var knownUrl = pair.Value.EndsWith("/") ? pair.Value : pair.Value + "/";
                // The comparison is exact and case-sensitive, so a base that differs only in
                // letter case is treated as unknown.
                if (knownUrl == url)
                {
                    SetWebsiteUrl(pair.Key);
                    return;
                }
            }

            // Unknown type includes for instance tunnelled debug server URLs
            CurrentUrlType = ServerUrlType.UnKnown;
            // Assigned directly because SetWebsiteUrl refuses UnKnown; the already-normalised url
            // becomes the base.
            WebSiteUrl = url;
        }

        /// <summary>
        /// Both have private setters and are written only in the constructors, so they stay in
        /// step: CurrentUrlType is UnKnown exactly when WebSiteUrl came from an unmatched string.
        /// </summary>
        public ServerUrlType CurrentUrlType { get; private set; }
        public string WebSiteUrl { get; private set; }

        /// <summary>
        /// Endpoint properties like this one are rebuilt on each read. With base B/, this one
        /// yields B/tables/UserProfile?ZUMO-API-VERSION=2.0.0&amp;Key= followed by the key's text.
        /// </summary>
        public string PossibleMatchesUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetPossibleMatchingPersons);
            }
        }

        public string MatchCriteriaUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetMatchCriteria);
            }
        }

        public string MatchCriteriaPostUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.PutMatchCriteria);
            }
        }

        public string OwnUserProfilePostUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.PutOwnUserProfile);
            }
        }

        public string VerifySubscriptionUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.VerifySubscription);
            }
        }

        public string MyMatchedPersonsUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetMyMatches);
            }
        }

        public string GetMatchRequests
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetMatchRequests);
            }
        }

        public string AcceptStarUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.AcceptStar);
            }
        }

        public string AcceptMatchUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.AcceptMatch);
            }
        }

        /// <summary>
        /// Methods that take an id append it as a UserId query argument. The id is inserted
        /// verbatim, and a null id yields an empty value, as in UserId= with nothing after it.
        /// </summary>
        public string AbortMatchAcceptUrl(string otherUserId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.AbortMatchAccept, "UserId=" + otherUserId);
        }

        public string RejectStarUrl(string fromUserId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.RejectStar, "UserId=" + fromUserId);
        }

        public string GetStarUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetStar);
            }
        }

        public string PostChatMessageUrl
        {
            get
            {
                return BuildUrl(ChatTable, ServerAccessKeys.PostChatMessage);
            }
        }

        public string PostAdminMessageUrl
        {
            get
            {
                return BuildUrl(ChatTable, ServerAccessKeys.PostAdminMessage);
            }
        }

        public string GetCarsUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetCars);
            }
        }

        public string AddCarUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.AddCar);
            }
        }

        public string UpdateCarUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.UpdateCar);
            }
        }

        public string GetBoatsUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetBoats);
            }
        }

        public string AddBoatUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.AddBoat);
            }
        }

        public string UpdateBoatUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.UpdateBoat);
            }
        }

        public string GetZonesUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.GetZones);
            }
        }

        public string AddZoneUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.AddZone);
            }
        }

        public string SetCurrentPositionUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.SetCurrentPosition);
            }
        }

        public string FacebookPicturesUrl
        {
            get
            {
                return BuildUrl(FacebookController, ServerAccessKeys.GetFacebookPictures);
            }
        }

        public string UpdatePhotosUrl
        {
            get
            {
                return BuildUrl(MultimediaTable, ServerAccessKeys.UpdatePhotos);
            }
        }

        public string GetTempMediaBlobUrlUrl
        {
            get
            {
                // Note: Workaround for AzureMobile function call "tables/Multimedia/GetTempMediaBlobUrl" does not work for GET without parameters
                return BuildUrl(MultimediaTable, ServerAccessKeys.GetTempMediaBlobUrl, "dummy1=0","dummy2=0");
            }
        }

        public string UpdateMediaUrl
        {
            get
            {
                return BuildUrl(MultimediaTable, ServerAccessKeys.UpdateMedia);
            }
        }

        public string FacebookVideosUrl
        {
            get
            {
                return BuildUrl(FacebookController, ServerAccessKeys.GetFacebookVideos);
            }
        }

        public string UpdateVideosUrl
        {
            get
            {
                return BuildUrl(MultimediaTable, ServerAccessKeys.UpdateVideos);
            }
        }

        public string SwapMultimediaUrl
        {
            get
            {
                return BuildUrl(MultimediaTable, ServerAccessKeys.SwapMultimedia);
            }
        }

        public string DeleteMultimediaUrl
        {
            get
            {
                return BuildUrl(MultimediaTable, ServerAccessKeys.DeleteMultimedia);
            }
        }

        public string GetNoviceItemsUrl
        {
            get
            {
                return BuildUrl(NoviceController, ServerAccessKeys.GetNoviceItems);
            }
        }

        public string UpdateNoviceItemsUrl
        {
            get
            {
                return BuildUrl(NoviceController, ServerAccessKeys.PostNoviceItems);
            }
        }

        public string RejectedPersonsUrl
        {
            get
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.RejectedPersons);
            }
        }

        /// <summary>
        /// Relative paths used as the first BuildUrl argument. They have no leading slash because
        /// WebSiteUrl always ends in one.
        /// </summary>
        private string FacebookController
        {
            get
            {
                return "api/Facebook";
            }
        }

        /// <summary>
        /// Appended as the first query parameter of every URL that BuildUrl produces.
        /// </summary>
        private string ApiVersionString
        {
            get
            {
                return "ZUMO-API-VERSION=2.0.0";
            }
        }

        private string UserProfileTable
        {
            get
            {
                return "tables/UserProfile";
            }
        }

        private string UserLoginController
        {
            get
            {
                return "api/UserLogin";
            }
        }

        private string SubscriptionsTable
        {
            get
            {
                return "tables/SubscriptionInfo";
            }
        }

        private string DebugLogController
        {
            get
            {
                return "api/DebugLog";
            }
        }

        private string ConfigurationApi
        {
            get
            {
                return "api/Configuration";
            }
        }

        private string CountryApi
        {
            get
            {
                return "api/Country";
            }
        }

        private string ChatTable
        {
            get
            {
                return "tables/ChatItem";
            }
        }

        private string MultimediaTable
        {
            get
            {
                return "tables/Multimedia";
            }
        }

        private string NoviceController
        {
            get
            {
                return "api/NoviceItems";
            }
        }

        /// <summary>
        /// Public, unlike the other relative paths, so callers can read this one directly.
        /// </summary>
        public string InfoMessageController
        {
            get
            {
                return "tables/InfoMessages";
            }
        }

        public string GetCurrentInfoMessageUrl
        {
            get
            {
                return BuildUrl(InfoMessageController, ServerAccessKeys.GetCurrentInfoMessage);
            }
        }

        public string PostInfoMessagesUrl
        {
            get
            {
                return BuildUrl(InfoMessageController, ServerAccessKeys.PostInfoMessage);
            }
        }

        public string GetInfoMessagesUrl
        {
            get
            {
                // Uses the key-less BuildUrl overload, so the result carries only the API version
                // parameter.
                return BuildUrl(InfoMessageController);
            }
        }

        /// <summary>
        /// Gives the same URL as the coordinate overload when either coordinate is missing.
        /// </summary>
        public string LoginUrl()
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.Login);
        }

        /// <summary>
        /// userId defaults to null, which becomes an empty UserId value because string
        /// concatenation treats null as empty.
        /// </summary>
        public string GetPhotosUrl(string userId = null)
        {
            return BuildUrl(MultimediaTable, ServerAccessKeys.GetPhotos, "UserId=" + userId);
        }

        public string GetVideosUrl(string userId = null)
        {
            return BuildUrl(MultimediaTable, ServerAccessKeys.GetVideos, "UserId=" + userId);
        }

        public string PostDebugLogMessagesUrl
        {
            get
            {
                return BuildUrl(DebugLogController, ServerAccessKeys.PostDebugInfo);
            }
        }

        public string GetDebugLogUrl
        {
            get
            {
                return BuildUrl(DebugLogController, ServerAccessKeys.GetDebugInfo);
            }
        }

        public string LoginUrl(double? latitude, double? longitude)
        {
            // Invariant culture keeps the decimal point fixed, so 59.5 is written as 59.5 even
            // where the current culture would write 59,5.
            CultureInfo ci = CultureInfo.InvariantCulture;
            // Both coordinates must be present. If either is null, neither is sent, and the result
            // is the same URL as LoginUrl().
            if (!latitude.HasValue || !longitude.HasValue)
            {
                return BuildUrl(UserProfileTable, ServerAccessKeys.Login);
            }

            // Latitude is appended before longitude, so the query ends with Lat and then Lng.
            return BuildUrl(UserProfileTable, ServerAccessKeys.Login, "Lat=" + latitude.Value.ToString(ci), "Lng=" + longitude.Value.ToString(ci));
        }

        public string MatchOtherUserUrl(string otherUserId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.MatchOtherUser, "UserId=" + otherUserId);
        }

        public string UnmatchOtherUserUrl(string otherUserId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.UnmatchOtherUser, "UserId=" + otherUserId);
        }

        public string SendStarUrl(string otherUserId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.SendStar, "UserId=" + otherUserId);
        }

        /// <summary>
        /// Both a null and an empty otherUserId select the All value; any other string is passed
        /// through unchanged.
        /// </summary>
        public string GetChatMessagesUrl(string otherUserId)
        {
            string id;
            // Use "All" to get ALL chatmessages between all matched users
            if (string.IsNullOrEmpty(otherUserId))
            {
                id = "All";
            }
            else
            {
                id = otherUserId;
            }

            return BuildUrl(ChatTable, ServerAccessKeys.GetChatMessages, "UserId=" + id); 
        }

        public string GetAdminChatMessagesUrl()
        {
            return BuildUrl(ChatTable, ServerAccessKeys.GetAdminChatMessages);
        }

        public string RemoveCarUrl(string carId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.RemoveCar, "UserId=" + carId);
        }

        public string RemoveBoatUrl(string boatId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.RemoveBoat, "UserId=" + boatId);
        }

        public string RemoveZoneUrl(string zoneId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.RemoveZone, "UserId=" + zoneId);
        }

        public string GetUserDetailsUrl(string userId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.GetUserDetails, "UserId=" + userId);
        }

        public string GetAvailableSubscriptionTypesUrl(IAPType platform)
        {
            // string.Format renders platform in its default string form, and the result is
            // appended as a Platform argument.
            return BuildUrl(ConfigurationApi, ServerAccessKeys.GetAvailableSubscriptionTypes, string.Format("Platform={0}", platform));
        }

        public string GetConfigurationUrl
        {
            get
            {
                return BuildUrl(ConfigurationApi);
            }
        }

        public string PostCountriesUrl
        {
            get
            {
                return BuildUrl(CountryApi, ServerAccessKeys.PostCountriesList);
            }
        }

        public string GetCountriesUrl
        {
            get
            {
                return BuildUrl(CountryApi, ServerAccessKeys.GetCountries);
            }
        }

        public string GetMyUserProfile()
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.GetMyUserProfile);
        }

        public string RejectOtherUserUrl(string userId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.RejectOtherUser, "UserId=" + userId);
        }

        public string UnRejectOtherUserUrl(string userId)
        {
            return BuildUrl(UserProfileTable, ServerAccessKeys.UnRejectOtherUser, "UserId=" + userId);
        }

        public string DeleteUserUrl(string ownUserId, bool deleteMyAccount)
        {
            // bool.ToString writes True or False with a capital letter, giving
            // DeleteMyAccount=True, for example.
            return BuildUrl(UserProfileTable, ServerAccessKeys.DeleteUser, "OwnUserId=" + ownUserId, "DeleteMyAccount=" + deleteMyAccount.ToString());
        }

        public string CreateSdLoginAccountUrl
        {
            get
            {
                return BuildUrl(UserLoginController, ServerAccessKeys.CreateAccount);
            }
        }

        public string ActivateSdAccountUrl
        {
            get
            {
                return BuildUrl(UserLoginController, ServerAccessKeys.ActivateAccount);
            }
        }

        public string ActivateAccountLinkToExistingUrl
        {
            get
            {
                return BuildUrl(UserLoginController, ServerAccessKeys.ActivateAccountLinkToExisting);
            }
        }
        public string LoginSdAccountUrl
        {
            get
            {
                return BuildUrl(UserLoginController, ServerAccessKeys.Login);
            }
        }

        public string RecoverSdLoginPasswordUrl
        {
            get
            {
                return BuildUrl(UserLoginController, ServerAccessKeys.RecoverPassword);
            }
        }

        public string RecoverSdLoginPasswordSetNewUrl
        {
            get
            {
                return BuildUrl(UserLoginController, ServerAccessKeys.RecoverPasswordSetNew);
            }
        }

        /// <summary>
        /// Resolves a ServerUrlType to its base URL and stores both. UnKnown is rejected up front.
        /// A value with no dictionary entry, such as a cast integer, makes the indexer throw
        /// KeyNotFoundException before anything is assigned.
        /// </summary>
        private void SetWebsiteUrl(ServerUrlType serverUrlType)
        {
            if (serverUrlType == ServerUrlType.UnKnown)
            {
                throw new ArgumentException("Cannot set url to unknown");
            }

            // Use dictionary to get the correct URL
            string url = ServerUrls[serverUrlType];

            // Entries stored without a trailing slash get one here, so relative paths join
            // correctly.
            if (!url.EndsWith("/"))
            {
                url += "/";
            }

            // Assigned only after the lookup succeeds, so a failing call assigns neither property.
            WebSiteUrl = url;

            CurrentUrlType = serverUrlType;
        }

        /// <summary>
        /// Key-less form that holds only the base, the relative path and the API version parameter.
        /// </summary>
        private string BuildUrl(string tableName)
        {
            return WebSiteUrl + tableName + "?" + ApiVersionString;
        }

        private string BuildUrl(string tableName, ServerAccessKeys key, params object[] parameters)
        {
            // Base, path, version parameter and key are concatenated in this fixed order. With
            // base B/ and path tables/ChatItem, the result starts
            // B/tables/ChatItem?ZUMO-API-VERSION=2.0.0&Key= and is followed by the key's ToString
            // text.
            var url = WebSiteUrl + tableName + "?" + ApiVersionString + "&Key=" + key;

            // Each parameter is appended in the given order after an ampersand, using its ToString
            // with no escaping. An empty parameters array adds nothing.
            foreach (var parameter in parameters)
            {
                url += "&" + parameter;
            }

            return url;
        }
    }
}
