/*
 * Covers chat traffic: fetching and sending messages per recipient, sending and reading admin
 * messages, marking messages read, and accepting or aborting a match.
 */
using System.Collections.Generic;
using BRINENOR.Common.Models;
using System.Threading.Tasks;

namespace BRINENOR.Common.DAL
{
    public interface IMessageRepository : IRepositoryBase
    {
        /// <summary>
        /// Unlike the other members this is synchronous, so callers get no task to await.
        /// </summary>
        void MarkMessagesRead(IEnumerable<ChatMessage> messages);

        Task<IEnumerable<ChatMessage>> GetMessagesAsync(string recipientId);

        Task SendMessageAsync(string messageText, string recipientId);

        /// <summary>
        /// Accepting a match or a star takes message text and returns UserProfileReplies.
        /// </summary>
        Task<UserProfileReplies> AcceptMatchAsync(string messageText, string recipientId);

        Task<UserProfileReplies> AcceptStarAsync(string messageText, string recipientId);

        Task SendAdminMessageAsync(string messageText);

        Task<IEnumerable<ChatMessage>> GetAdminMessagesAsync();

		Task AbortMatch(string profileId);
    }
}
