/*
 * Talks to the server for the signed-in user's profile, cars, boat, media, subscriptions and
 * account flows, building each URL through ServerAccess and sending it with the inherited GET and
 * POST helpers. Most calls attach the current access token and turn a non-success response into a
 * RestException. The account creation, activation, recovery and reset calls send no token and
 * report success as a bool instead. The login paths cache the returned profile in
 * CurrentUserProfile, then load hint keys and build a new HintController. Media uploads first ask
 * for a temporary blob reference, write the bytes there, and then post an item that points at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BRINENOR.Common.DAL.Helpers;
using BRINENOR.Common.DAL.Hints;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class UserRepository : RepositoryBase, IUserRepository
    {
        private readonly IHintRepository hintRepository;
        /// <summary>
        /// Longer timeout passed only to the Facebook video save, which sends larger payloads than
        /// the other posts.
        /// </summary>
        static readonly TimeSpan VideoUploadTimeout = TimeSpan.FromMinutes(5);

        public UserRepository(ServerAccess serverAccess, IHintRepository hintRepository, IAccessTokenProivider accessTokenProivider): base(serverAccess, accessTokenProivider)
        {
            this.hintRepository = hintRepository;
        }

        /// <summary>
        /// Cached profile of the signed-in user: set by LoginAsync, GetMyProfile and LoginSdAsync,
        /// and cleared by DeleteUserAsync after a confirmed delete.
        /// </summary>
        public MyUserProfile CurrentUserProfile { get; private set; }
        /// <summary>
        /// Stays unset until a login path or InitializeHintController has fetched hint keys.
        /// </summary>
        public IHintController HintController{get;set;}

        #region User

        /// <summary>
        /// The profile is fetched and cached before the hints, so a failed profile request leaves
        /// the previous HintController in place.
        /// </summary>
        public async Task<MyUserProfile> LoginAsync(double latitude, double longitude)
        {
            CurrentUserProfile = await HttpGetRequest<MyUserProfile>(ServerAccess.LoginUrl(latitude, longitude), AccessToken);

            var hintKeys = await hintRepository.GetHints();

            HintController = new HintController(hintKeys, hintRepository);

            return CurrentUserProfile;
        }

        /// <summary>
        /// A null argument falls back to the repository's AccessToken, which lets LoginSdAsync pass
        /// null once it has stored a new token.
        /// </summary>
        public async Task<MyUserProfile> GetMyProfile(AccessToken accessToken = null)
        {
            accessToken = accessToken ?? AccessToken;
            CurrentUserProfile = await HttpGetRequest<MyUserProfile>(ServerAccess.GetMyUserProfile(), accessToken);
            return CurrentUserProfile;
        }

        public async Task<bool> DeleteUserAsync(string userId)
        {
            var removed = await HttpGetRequest<bool>(ServerAccess.DeleteUserUrl(userId, true), AccessToken);
            // The cached profile is cleared only when the server reports true; a false result
            // leaves it untouched.
            if (removed)
                CurrentUserProfile = null;
            return removed;
        }

        /// <summary>
        /// Posts the profile first; the car and boat requests start only after that post succeeds,
        /// and then they run concurrently.
        /// </summary>
        public async Task SaveUserAsync(UserProfile userProfile)
        {
            var saved = false;
            
            var response = await HttpPostRequest(ServerAccess.OwnUserProfilePostUrl, userProfile.MyUserProfile, AccessToken);
            if (response.IsSuccessStatusCode)
            {
                // Save cars
                var savingTasks = new List<Task>();
                // Both slots are always passed on, and SaveCar skips a null slot.
                var cars = new List<Car> { userProfile.FirstCar, userProfile.SecondCar };
                foreach (var car in cars)
                {
                    SaveCar(car, savingTasks);
                }

                if (userProfile.Boat != null)
                {
                    SaveBoat(userProfile, savingTasks);
                }

                await Task.WhenAll(savingTasks);

                var errors = new List<Exception>();
                foreach (var errorTask in savingTasks.Where(st => st.IsFaulted))
                    errors.Add(errorTask.Exception);

                if (errors.Any())
                    throw new AggregateException(errors);
                saved = true;
            }

            // Reached only when the profile post itself failed, so the exception carries that
            // response.
            if (!saved)
                throw new RestException(response);
        }

        /// <summary>
        /// Checks run in a fixed order: a new boat is added, an existing one with HasBoat is
        /// updated, and one with an Id but no boat is deleted. For example, IsNew false, HasBoat
        /// false and Id "b1" leads to a delete, while the same boat with an empty Id adds no task.
        /// </summary>
        private void SaveBoat(UserProfile userProfile, List<Task> savingTasks)
        {
            if (userProfile.Boat.IsNew)
            {
                savingTasks.Add(AddNewBoatAsync(userProfile.Boat));
                return;
            }

            if (userProfile.Boat.HasBoat)
            {
                savingTasks.Add(UpdateBoatAsync(userProfile.Boat));
                return;
            }

            if (!string.IsNullOrEmpty(userProfile.Boat.Id))
                savingTasks.Add(DeleteBoatAsync(userProfile.Boat));
        }

        /// <summary>
        /// Uses the same order as SaveBoat: add if new, update if HasCar, delete if an Id remains,
        /// otherwise nothing.
        /// </summary>
        private void SaveCar(Car car, List<Task> savingTasks)
        {
            if (car == null)
                return;
            if (car.IsNew)
            {
                savingTasks.Add(AddNewCarAsync(car));
                return;
            }
            if (car.HasCar)
            {
                savingTasks.Add(UpdateCarAsync(car));
                return;
            }

            if (!string.IsNullOrEmpty(car.Id))
                savingTasks.Add(DeleteCarAsync(car));
        }

        /// <summary>
        /// Match criteria are posted first, and the profile is posted only if that succeeds; each
        /// failure throws with its own response.
        /// </summary>
        public async Task SaveUserAsync(MyUserProfile user, MatchCriteria matchCriteria)
        {
            var response = await HttpPostRequest(ServerAccess.MatchCriteriaPostUrl, matchCriteria, AccessToken);
            if (response.IsSuccessStatusCode)
            {
                var userResponse = await HttpPostRequest(ServerAccess.OwnUserProfilePostUrl, user, AccessToken);
                if (!userResponse.IsSuccessStatusCode)
                    throw new RestException(userResponse);
            }
            else
            {
                throw new RestException(response);
            }
        }

        public async Task VerifySubscriptionAsync(IAPReceipt receipt)
        {
            var response = await HttpPostRequest(ServerAccess.VerifySubscriptionUrl, receipt, AccessToken);

            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        /// <summary>
        /// Returns the deserialized list without checking it, so the server decides which
        /// subscriptions appear for the given store type.
        /// </summary>
        public async Task<List<IAPSubscriptionInfo>> GetAvailableSubscriptionTypes(IAPType iApType)
        {
            var url = ServerAccess.GetAvailableSubscriptionTypesUrl(iApType);
            var subscriptions = await HttpGetRequest<List<IAPSubscriptionInfo>>(url, AccessToken);
            return subscriptions;
        }

        #endregion

        #region Cars and boats
        public async Task<List<Car>> GetCars()
        {
            var url = ServerAccess.GetCarsUrl;
            return await HttpGetRequest<List<Car>>(url, AccessToken);
        }

        public async Task<Boat> GetBoat()
        {
            var url = ServerAccess.GetBoatsUrl;
            // Only the first boat the server lists is used, and an empty list yields null.
            return (await HttpGetRequest<List<Boat>>(url, AccessToken)).FirstOrDefault();
        }
        #endregion

        #region Profile pictures and videos

        public async Task<List<FacebookPicture>> GetAvailableFacebookPictures()
        {
            return await HttpGetRequest<List<FacebookPicture>>(ServerAccess.FacebookPicturesUrl, AccessToken);
        }

        public async Task<List<FacebookMultimedia>> GetAvailableFacebookVideos()
        {
            return await HttpGetRequest<List<FacebookMultimedia>>(ServerAccess.FacebookVideosUrl, AccessToken);
        }

        public async Task<List<MultimediaItem>> GetProfilePictures()
        {
            // Passing null to the URL builders asks for the current user's own media.
            return await HttpGetRequest<List<MultimediaItem>>(ServerAccess.GetPhotosUrl(null), AccessToken);
        }

        public async Task<List<MultimediaItem>> GetProfileVideos()
        {
            return await HttpGetRequest<List<MultimediaItem>>(ServerAccess.GetVideosUrl(null), AccessToken);
        }

        public async Task SaveFacebookPictures(List<MultimediaItem> pictures)
        {
            var response = await HttpPostRequest(ServerAccess.UpdatePhotosUrl, pictures, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        /// <summary>
        /// Only the two indexes are sent; the server swaps whatever items sit at those positions.
        /// </summary>
        public async Task SwapProfilePictures(int indexA, int indexB)
        {
            var url = ServerAccess.SwapMultimediaUrl;
            var toSwap = new List<MultimediaItem> { new MultimediaItem { Index = indexA }, new MultimediaItem { Index = indexB } };
            var response = await HttpPostRequest(url, toSwap, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        public async Task SaveFacebookVideos(List<MultimediaItem> videos)
        {
            var response = await HttpPostRequest(ServerAccess.UpdateVideosUrl, videos, AccessToken, VideoUploadTimeout);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        public async Task UploadProfilePicture(Rectangle cropRect, int imageIndex, Stream data, ProgressInfo progressInfo = null)
        {
            // The server hands out a temporary blob reference whose Link is where the raw image
            // bytes are written before the crop request names that same Link.
            var tempFileRef = await HttpGetRequest<MultimediaItem>(ServerAccess.GetTempMediaBlobUrlUrl, AccessToken);
            await PutBlobAsync(tempFileRef.Link, data, progressInfo);
            var toCrop = new List<MultimediaItem>
            {
                new MultimediaItem
                {
                    CropRect = cropRect, 
                    Index = imageIndex, 
                    Link = tempFileRef.Link, 
                    Length = new TimeSpan(0, 1, 0),
                    MultimediaType = MultimediaTypes.Photo,
                    Thumbnail = null
                }
            };
            var response = await HttpPostRequest(ServerAccess.UpdateMediaUrl, toCrop, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        /// <summary>
        /// Cancellation is checked after each step, and a cancelled upload returns quietly without
        /// throwing. Bytes already written to the temporary blob are not removed.
        /// </summary>
        public async Task UploadProfileVideo(TimeSpan duration, int videoIndex, Stream videoData, Stream imageData, ProgressInfo videoUploadProgress = null, CancellationToken? cancellationToken = null)
        {
            var tempFileRef = await HttpGetRequest<MultimediaItem>(ServerAccess.GetTempMediaBlobUrlUrl, AccessToken);
            if (cancellationToken?.IsCancellationRequested == true)
                return;
            // Only the video upload gets the progress callback and the token; the thumbnail upload
            // at the next step gets neither.
            await PutBlobAsync(tempFileRef.Link, videoData, videoUploadProgress, cancellationToken);
            if (cancellationToken?.IsCancellationRequested == true)
                return;
            // The same temporary reference provides a second target, Thumbnail, for the preview
            // image.
            await PutBlobAsync(tempFileRef.Thumbnail, imageData);
            if (cancellationToken?.IsCancellationRequested == true)
                return;
            var toCrop = new List<MultimediaItem>
            {
                new MultimediaItem
                {
                    CropRect = null, 
                    Index = videoIndex,
                    Link = tempFileRef.Link,
                    Length = duration,
                    MultimediaType = MultimediaTypes.Video,
                    Thumbnail = tempFileRef.Thumbnail
                }
            };
            var response = await HttpPostRequest(ServerAccess.UpdateMediaUrl, toCrop, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }


        public async Task DeleteProfileVideo(int videoIndex)
        {
            // Only the index and media type identify the video; the item carries no link.
            var item = new MultimediaItem() { Index = videoIndex, MultimediaType = MultimediaTypes.Video };
            var toDelete = new List<MultimediaItem> { item };
            var response = await HttpPostRequest(ServerAccess.DeleteMultimediaUrl, toDelete, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }
        #endregion

        public async Task<MatchCriteria> GetMatchCriteriaAsync()
        {
            return await HttpGetRequest<MatchCriteria>(ServerAccess.MatchCriteriaUrl, AccessToken);
        }

        /// <summary>
        /// Sent without an access token because no account exists yet, and failure is reported as
        /// false rather than thrown.
        /// </summary>
        public async Task<bool> CreateAccount(string userName, string password, string subject, string bodyText)
        {
            var sdLoginData = new SdLoginData(userName, password, subject, bodyText);
            var response = await HttpPostRequest(ServerAccess.CreateSdLoginAccountUrl, sdLoginData);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> ActivateAccount(string userName, string password, string activationCode, string mailSubject, string mailBody)
        {
            var postData = new SdLoginData(userName, password, activationCode, mailSubject, mailBody);
            var response = await HttpPostRequest(ServerAccess.ActivateSdAccountUrl, postData);
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> SetCurrentPositionAsync(GpsPosition position)
        {
            var response = await HttpPostRequest(ServerAccess.SetCurrentPositionUrl, position, AccessToken);
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns (null, null) on a rejected login instead of throwing. On success, the steps run
        /// in order: the token is stored, then the profile is fetched, then the hints are loaded.
        /// </summary>
        public async Task<(AccessToken accessToken, MyUserProfile userProfile)> LoginSdAsync(string userName, string password, GpsPosition position)
        {
            var sdLoginData = new SdLoginData(userName, password, position.Latitude, position.Longitude);
            var response = await HttpPostRequest(ServerAccess.LoginSdAccountUrl, sdLoginData);
            if (!response.IsSuccessStatusCode)
            {
                return (null, null);
            }

            var content = await response.Content.ReadAsStringAsync();
            // The body arrives as a JSON object wrapped in a quoted, escaped string. Removing the
            // backslashes and the quotes around the braces turns it back into an object that can
            // be deserialized. This would also alter any backslashes inside the token or other
            // values.
            var replace = content.Replace("\\", "").Replace("\"{", "{").Replace("}\"", "}");
            var loginResponse = JsonConvert.DeserializeObject<LoginResponse>(replace);
            var token = new SdToken(loginResponse.Token);
            accessTokenProvider.AccessToken = token;

            // Null makes GetMyProfile use the repository's AccessToken rather than a token passed
            // in.
            CurrentUserProfile = await GetMyProfile(null);

            await InitializeHintController(token);

            return (token, CurrentUserProfile);
        }

        /// <summary>
        /// Stores the token on the shared provider before fetching hints so that the hint request
        /// runs under it, then replaces any earlier HintController.
        /// </summary>
        public async Task InitializeHintController(AccessToken token)
        {
            accessTokenProvider.AccessToken = token;
            var hintKeys = await hintRepository.GetHints();

            HintController = new HintController(hintKeys, hintRepository);
        }


        /// <summary>
        /// Recovery identifies the account by user name, first name and birth date, with no token.
        /// </summary>
        public async Task<bool> RecoverAccount(string userName, string firstName, DateTime birthDate, string mailSubject, string mailBody)
        {
            var sdLoginData = new SdLoginData(userName, firstName, birthDate, mailSubject, mailBody);
            var response = await HttpPostRequest(ServerAccess.RecoverSdLoginPasswordUrl, sdLoginData);
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// The code from the recovery mail is sent with the new password to set it.
        /// </summary>
        public async Task<bool> ResetPassword(string userName, string password, string code, string mailSubject, string mailBody)
        {
            var sdLoginData = new SdLoginData(userName, password, code, mailSubject, mailBody);

            var response = await HttpPostRequest(ServerAccess.RecoverSdLoginPasswordSetNewUrl, sdLoginData);
            return response.IsSuccessStatusCode;
        }

        #region Car
        private async Task AddNewCarAsync(Car car)
        {
            var response = await HttpPostRequest(ServerAccess.AddCarUrl, car, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        private async Task UpdateCarAsync(Car car)
        {
            var response = await HttpPostRequest(ServerAccess.UpdateCarUrl, car, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);

        }

        /// <summary>
        /// Removal goes through a GET whose string result is not used.
        /// </summary>
        private async Task DeleteCarAsync(Car car)
        {
            var url = ServerAccess.RemoveCarUrl(car.Id);
            await HttpGetRequest<string>(url, AccessToken);
        }
        #endregion

        #region Boat
        private async Task AddNewBoatAsync(Boat boat)
        {
            var response = await HttpPostRequest(ServerAccess.AddBoatUrl, boat, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        private async Task UpdateBoatAsync(Boat boat)
        {
            var response = await HttpPostRequest(ServerAccess.UpdateBoatUrl, boat, AccessToken);
            if (!response.IsSuccessStatusCode)
                throw new RestException(response);
        }

        /// <summary>
        /// Mirrors DeleteCarAsync: a GET on the removal URL built from the boat's Id.
        /// </summary>
        private async Task DeleteBoatAsync(Boat boat)
        {
            var url = ServerAccess.RemoveBoatUrl(boat.Id);
            await HttpGetRequest<string>(url, AccessToken);
        }

        #endregion
    }
}
