using System;
using System.Collections.Generic;
using BRINENOR.Common.Models;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRINENOR.Common.DAL.Helpers;
using BRINENOR.Common.DAL.Hints;

namespace BRINENOR.Common.DAL
{
    /// <summary>
    /// Contract for the signed-in user's account, profile, media, subscriptions and position.
    /// </summary>
    public interface IUserRepository : IRepositoryBase
    {
        /// <summary>
        /// Has no setter here, so callers only read it and the repository keeps it current.
        /// </summary>
        MyUserProfile CurrentUserProfile { get; }

		/// <summary>
		/// This is settable, but InitializeHintController also takes a token, so callers should
		/// follow one setup route.
		/// </summary>
		IHintController HintController { get; set; }

        /// <summary>
        /// Location-based sign-in that returns the profile and does not return a token.
        /// </summary>
        Task<MyUserProfile> LoginAsync(double latitude, double longitude);

        /// <summary>
        /// There are two overloads, and only the second one also saves the match criteria.
        /// </summary>
        Task SaveUserAsync(UserProfile userProfile);

        Task SaveUserAsync(MyUserProfile user, MatchCriteria matchCriteria);

        /// <summary>
        /// Sends an in-app purchase receipt to be checked.
        /// </summary>
        Task VerifySubscriptionAsync(IAPReceipt receipt);

        /// <summary>
        /// Gets the available IAPSubscriptions of a specific type
        /// </summary>
        Task<List<IAPSubscriptionInfo>> GetAvailableSubscriptionTypes(IAPType iApType);

        /// <summary>
        /// Get available cars associated with the user's profile in facebook
        /// </summary>
        Task<List<Car>> GetCars();

        /// <summary>
        /// Get Boat information from the user's profile in facebook
        /// </summary>
        Task<Boat> GetBoat();

        /// <summary>
        /// Get all possible facebook pictures
        /// </summary>
        Task<List<FacebookPicture>> GetAvailableFacebookPictures();

        /// <summary>
        /// Get all facebook videos
        /// </summary>
        Task<List<FacebookMultimedia>> GetAvailableFacebookVideos();

        /// <summary>
        /// Get all the profile pictures for the user
        /// </summary>
        Task<List<MultimediaItem>> GetProfilePictures();

        /// <summary>
        /// Get all the profile videos for the user
        /// </summary>
        Task<List<MultimediaItem>> GetProfileVideos();

        /// <summary>
        /// Save a facebook picture to the user's profile
        /// </summary>
        Task SaveFacebookPictures(List<MultimediaItem> pictures);

        /// <summary>
        /// Swap two profile pictures
        /// </summary>
        Task SwapProfilePictures(int indexA, int indexB);

        /// <summary>
        /// Save facebook videos to the user's profile
        /// </summary>
        Task SaveFacebookVideos(List<MultimediaItem> videos);

        /// <summary>
        /// Upload and crop a picture to the user's profile
        /// </summary>
        Task UploadProfilePicture(Rectangle cropRect, int imageIndex, Stream data, ProgressInfo progressInfo = null);

        /// <summary>
        /// Upload a profile video
        /// </summary>
        Task UploadProfileVideo(TimeSpan duration, int videoIndex, Stream videoData, Stream imageData, ProgressInfo videoUploadProgress = null, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Reads the criteria that SaveUserAsync stores with the profile.
        /// </summary>
        Task<MatchCriteria> GetMatchCriteriaAsync();

        /// <summary>
        /// Get the profile for the current user
        /// </summary>
        Task<MyUserProfile> GetMyProfile(AccessToken accessToken = null);

        /// <summary>
        /// Reports success as a bool instead of throwing, as do the account calls below.
        /// </summary>
        Task<bool> DeleteUserAsync(string userId);

        /// <summary>
        /// The mail subject and body are passed in, so the caller supplies the text that is sent.
        /// </summary>
        Task<bool> CreateAccount(string userName, string password, string subject, string bodyText);

        Task<bool> ActivateAccount(string userName, string password, string activationCode, string mailSubject, string mailBody);

        /// <summary>
        /// Unlike LoginAsync, this returns the token together with the profile.
        /// </summary>
        Task<(AccessToken accessToken, MyUserProfile userProfile)> LoginSdAsync(string username, string password, GpsPosition position);

        /// <summary>
        /// Identity is checked by name and birth date, and the caller supplies the mail text.
        /// </summary>
        Task<bool> RecoverAccount(string userName, string firstName, DateTime birthDate, string mailSubject, string mailBody);

        Task<bool> ResetPassword(string userName, string password, string code, string mailSubject, string mailBody);

        /// <summary>
        /// Needs a token, so it has to run after sign-in.
        /// </summary>
        Task InitializeHintController(AccessToken token);

        Task<bool> SetCurrentPositionAsync(GpsPosition position);
        /// <summary>
        /// Deletes by the same index that UploadProfileVideo uses.
        /// </summary>
        Task DeleteProfileVideo(int videoIndex);
    }
}
