/*
 * Tests chats between two signed-in users. A message can be sent only after a star or match
 * request has been accepted, and the accept call itself posts the first message. Admin messages
 * are kept out of the user chat listing.
 */
using System.Linq;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    public class MessageTests
    {
        [Fact]
        public async Task AcceptStarThenSendAndReadMessages()
        {
            var user = await StandIn.SignedIn();
            var other = await StandIn.SignedIn();
            // Before any star, sending fails, and accepting returns NoStarReceived.
            await Assert.ThrowsAsync<RestException>(() => user.Messages.SendMessageAsync("Not matched yet", other.Id));
            Assert.Equal(UserProfileReplies.NoStarReceived, await other.Messages.AcceptStarAsync("Hi", user.Id));

            await user.Profiles.SendStar(other.Id);
            // The accept text becomes the first message of the chat, ahead of the reply.
            Assert.Equal(UserProfileReplies.OK, await other.Messages.AcceptStarAsync("Thanks for the star", user.Id));
            await user.Messages.SendMessageAsync("You are welcome", other.Id);

            var messages = (await other.Messages.GetMessagesAsync(user.Id)).ToList();
            Assert.Equal(new[] { "Thanks for the star", "You are welcome" }, messages.Select(m => m.Text));
            Assert.Equal(user.Id, messages[1].SenderId);
            // A null partner id lists every message of this user, which is two here.
            Assert.Equal(2, (await user.Messages.GetMessagesAsync(null)).Count());
        }

        [Fact]
        public async Task AbortMatchDeclinesTheRequest()
        {
            var user = await StandIn.SignedIn();
            var other = await StandIn.SignedIn();
            await user.Profiles.SendMatch(other.Id);
            // Aborting declines the pending request. Accepting then gives NotFound, and aborting
            // again throws.
            await other.Messages.AbortMatch(user.Id);
            Assert.Equal(UserProfileReplies.NotFound, await other.Messages.AcceptMatchAsync("Too late", user.Id));
            await Assert.ThrowsAsync<RestException>(() => other.Messages.AbortMatch(user.Id));
        }

        [Fact]
        public async Task AdminMessages()
        {
            var user = await StandIn.SignedIn();
            await user.Messages.SendAdminMessageAsync("Help me");
            Assert.Equal("Help me", Assert.Single(await user.Messages.GetAdminMessagesAsync()).Text);
            // Admin messages do not appear in the unfiltered chat listing.
            Assert.Empty(await user.Messages.GetMessagesAsync(null));
        }
    }
}
