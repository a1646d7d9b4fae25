/*
 * Reads and acts on other users' profiles: loading matches, search results, details and media,
 * rejecting or undoing a rejection, and reporting with a reason and comment.
 */
using BRINENOR.Common.Models;
using System.Threading.Tasks;

namespace BRINENOR.Common.DAL
{
    public interface IProfileRepository : IRepositoryBase
    {
        Task<MyMatches> GetMatchesAsync();

        Task<MatchSearchResult> SearchAsync();

        Task<OtherUserProfileDetails> GetProfileDetails(string profileId);

        Task RejectProfile(string profileId);

        Task UndoRejectProfile(string profileId);

        Task ReportProfile(string profileId, AdminMessageTypes reportReason, string comment);

        Task<ImagesAndVideos> GetProfileMedia(string profileId);

        /// <summary>
        /// These three return UserProfileReplies, while reject, undo and report return only a Task.
        /// </summary>
        Task<UserProfileReplies> SendStar(string profileId);

        Task<UserProfileReplies> DeleteMatch(string profileId);

        Task<UserProfileReplies> SendMatch(string profileId);
    }
}
