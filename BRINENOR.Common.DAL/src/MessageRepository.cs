/*
 * Sends and fetches chat messages, match and star acceptances, and admin messages through the
 * server's REST endpoints. Each call builds its URL from ServerAccess and passes the provider's
 * access token. The posting methods throw RestException on a non-success status. The read methods
 * return whatever the base GET helper deserializes. The two accept calls also parse the response
 * body into UserProfileReplies.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    public class MessageRepository : RepositoryBase, IMessageRepository
    {
        public MessageRepository(ServerAccess serverAccess, IAccessTokenProivider accessTokenProivider)
            : base(serverAccess, accessTokenProivider)
        {

        }

        public void MarkMessagesRead(IEnumerable<ChatMessage> messages)
        {
        }

        public async Task<IEnumerable<ChatMessage>> GetMessagesAsync(string recipientId)
        {
            return await HttpGetRequest<List<ChatMessage>>(ServerAccess.GetChatMessagesUrl(recipientId), AccessToken);
        }

        /// <summary>
        /// Any non-2xx status throws a RestException that carries the response, so awaiting this
        /// task is how the caller learns that the send failed.
        /// </summary>
        public async Task SendMessageAsync(string messageText, string recipientId)
        {
            var message = new ChatMessage(messageText, recipientId);
            var response = await HttpPostRequest(ServerAccess.PostChatMessageUrl, message, AccessToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new RestException(response);
            }
        }

        /// <summary>
        /// The body is read only after the status check passes. It is then deserialized with
        /// Json.NET into UserProfileReplies, and any malformed body surfaces from that call.
        /// </summary>
        public async Task<UserProfileReplies> AcceptMatchAsync(string messageText, string recipientId)
        {
            var message = new AcceptMatch(messageText, recipientId);
            var response = await HttpPostRequest(ServerAccess.AcceptMatchUrl, message, AccessToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new RestException(response);
            }
            return JsonConvert.DeserializeObject<UserProfileReplies>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Same flow as AcceptMatchAsync, except that an AcceptStar is posted to the star endpoint.
        /// </summary>
        public async Task<UserProfileReplies> AcceptStarAsync(string messageText, string recipientId)
        {
            var message = new AcceptStar(messageText, recipientId);
            var response = await HttpPostRequest(ServerAccess.AcceptStarUrl, message, AccessToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new RestException(response);
            }
            return JsonConvert.DeserializeObject<UserProfileReplies>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Uses the single-argument ChatMessage constructor and the same post URL as
        /// SendMessageAsync. This method itself supplies no recipient id.
        /// </summary>
        public async Task SendAdminMessageAsync(string messageText)
        {
            var message = new ChatMessage(messageText);
            var response = await HttpPostRequest(ServerAccess.PostChatMessageUrl, message, AccessToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new RestException(response);
            }
        }

        public async Task<IEnumerable<ChatMessage>> GetAdminMessagesAsync()
        {
            return await HttpGetRequest<List<ChatMessage>>(ServerAccess.GetAdminChatMessagesUrl(), AccessToken);
        }

        /// <summary>
        /// The abort is triggered by a GET. Success is judged by the base IsOkResponse rather than
        /// by IsSuccessStatusCode, and failure throws RestException.
        /// </summary>
        public async Task AbortMatch(string profileId)
        {
            var getResult = await HttpGetRequest(ServerAccess.AbortMatchAcceptUrl(profileId), AccessToken);
            if (!IsOkResponse(getResult))
            {
                throw new RestException(getResult);
            }
        }
    }
}
