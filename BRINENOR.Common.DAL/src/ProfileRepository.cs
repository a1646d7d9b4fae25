/*
 * Wraps the server's profile endpoints for a profile id. It fetches matches, search results,
 * details and media, and it sends reject, undo-reject, match, star, unmatch and report actions.
 * Most of these, including the state-changing ones, go out as GET requests through the base
 * helpers. Only ReportProfile uses a POST and checks the status, throwing RestException on
 * failure. The other methods pass on what the GET helpers return.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class ProfileRepository : RepositoryBase, IProfileRepository
    {
        public ProfileRepository(ServerAccess serverAccess, IAccessTokenProivider accessTokenProivider)
            : base(serverAccess, accessTokenProivider)
        {

        }

        /// <summary>
        /// A null MatchList is replaced with an empty list, so callers can enumerate the matches
        /// without a null check.
        /// </summary>
        public async Task<MyMatches> GetMatchesAsync()
        {
            var result = await HttpGetRequest<MyMatches>(ServerAccess.MyMatchedPersonsUrl, AccessToken);
            if (result.MatchList == null)
            {
                result.MatchList = new List<OtherUserProfileDetails>();
            }
            return result;
        }

        public async Task<MatchSearchResult> SearchAsync()
        {
            return await HttpGetRequest<MatchSearchResult>(ServerAccess.PossibleMatchesUrl, AccessToken);
        }

        public async Task<OtherUserProfileDetails> GetProfileDetails(string profileId)
        {
            return await HttpGetRequest<OtherUserProfileDetails>(ServerAccess.GetUserDetailsUrl(profileId), AccessToken);
        }

        /// <summary>
        /// The GET response is awaited but not inspected, so this method reports no server-side
        /// outcome. UndoRejectProfile behaves the same way.
        /// </summary>
        public async Task RejectProfile(string profileId)
        {
            await HttpGetRequest(ServerAccess.RejectOtherUserUrl(profileId), AccessToken);
        }

        public async Task UndoRejectProfile(string profileId)
        {
            await HttpGetRequest(ServerAccess.UnRejectOtherUserUrl(profileId), AccessToken);
        }

        public async Task<UserProfileReplies> SendMatch(string profileId)
        {
            return await HttpGetRequest<UserProfileReplies>(ServerAccess.MatchOtherUserUrl(profileId), AccessToken);
        }

        public async Task<UserProfileReplies> SendStar(string profileId)
        {
            return await HttpGetRequest<UserProfileReplies>(ServerAccess.SendStarUrl(profileId), AccessToken);
        }

        /// <summary>
        /// A null comment is sent as an empty string. The reported profile id and the reason enum
        /// travel in the AdminMessage body.
        /// </summary>
        public async Task ReportProfile(string profileId, AdminMessageTypes reportReason, string comment)
        {
            var adminMessage = new AdminMessage
            {
                Message = comment ?? string.Empty,
                ReportedUserId = profileId,
                TypeOfMessage = reportReason,
            };
            var result = await HttpPostRequest(ServerAccess.PostAdminMessageUrl, adminMessage, AccessToken);
            if (!result.IsSuccessStatusCode)
            {
                throw new RestException(result);
            }
        }

        /// <summary>
        /// Both GETs start before either is awaited, so the photo and video requests run
        /// concurrently. The result object is built only after both tasks complete.
        /// </summary>
        public async Task<ImagesAndVideos> GetProfileMedia(string profileId)
        {
            var imagesTask = HttpGetRequest<List<FacebookPicture>>(ServerAccess.GetPhotosUrl(profileId), AccessToken);
            var videosTask = HttpGetRequest<List<FacebookMultimedia>>(ServerAccess.GetVideosUrl(profileId), AccessToken);
            var imagesAndVideos = new ImagesAndVideos
                {
                    Images = await imagesTask,
                    Videos = await videosTask
                };
            return imagesAndVideos;
        }

        /// <summary>
        /// Unmatching is also sent as a GET, and the server's UserProfileReplies is passed back.
        /// </summary>
        public async Task<UserProfileReplies> DeleteMatch(string profileId)
        {
            return await HttpGetRequest<UserProfileReplies>(ServerAccess.UnmatchOtherUserUrl(profileId), AccessToken);
        }
    }
}
