/*
 * Tests how a user finds and acts on other users through the profiles repository. It covers search
 * filtered by zone and match criteria, rejecting and undoing, another user's details and media,
 * stars, match requests, matches and reporting. Other signed-in users on the server also show up
 * in searches, so the tests check containment rather than exact result lists.
 */
using System.Linq;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    public class OtherUsersTests
    {
        /// <summary>
        /// Builds a male searcher with a zone and criteria for women aged 20 to 40. Searching needs
        /// both, as SearchStatusWithoutCriteriaOrZone shows.
        /// </summary>
        private static async Task<StandIn> Searching()
        {
            var user = await StandIn.SignedIn(Genders.Male);
            await user.Zones.AddZone(new Zone(new GpsPosition(59.91, 10.75)));
            await user.Users.SaveUserAsync(user.Users.CurrentUserProfile, new MatchCriteria { MinimumAge = 20, MaximumAge = 40, Gender = Genders.Female });
            return user;
        }

        [Fact]
        public async Task SearchFindsFittingProfilesAndRejectHidesThem()
        {
            var user = await Searching();
            var fits = await StandIn.SignedIn(Genders.Female, 30);
            var tooOld = await StandIn.SignedIn(Genders.Female, 50);
            var man = await StandIn.SignedIn(Genders.Male, 30);

            // The profile that fits is found. The one outside the range, the one of the wrong
            // gender and the searcher himself are excluded.
            var result = await user.Profiles.SearchAsync();
            Assert.Equal(MatchSearchStatus.OK, result.MatchSearchStatus);
            var ids = result.Profiles.Select(p => p.Id).ToList();
            Assert.Contains(fits.Id, ids);
            Assert.DoesNotContain(tooOld.Id, ids);
            Assert.DoesNotContain(man.Id, ids);
            Assert.DoesNotContain(user.Id, ids);

            // A rejected profile stays hidden from later searches until UndoRejectProfile.
            await user.Profiles.RejectProfile(fits.Id);
            Assert.DoesNotContain((await user.Profiles.SearchAsync()).Profiles, p => p.Id == fits.Id);
            await user.Profiles.UndoRejectProfile(fits.Id);
            Assert.Contains((await user.Profiles.SearchAsync()).Profiles, p => p.Id == fits.Id);
        }

        [Fact]
        public async Task SearchStatusWithoutCriteriaOrZone()
        {
            var user = await StandIn.SignedIn();
            // Missing criteria are reported first. Once criteria exist, a missing zone gives
            // NotInValidZone.
            Assert.Equal(MatchSearchStatus.NoMatchCriteria, (await user.Profiles.SearchAsync()).MatchSearchStatus);
            await user.Users.SaveUserAsync(user.Users.CurrentUserProfile, new MatchCriteria { Gender = Genders.All });
            Assert.Equal(MatchSearchStatus.NotInValidZone, (await user.Profiles.SearchAsync()).MatchSearchStatus);
        }

        [Fact]
        public async Task DetailsAndMediaOfAnotherUser()
        {
            var user = await StandIn.SignedIn();
            var other = await StandIn.SignedIn();
            await other.Users.SaveFacebookPictures(new System.Collections.Generic.List<MultimediaItem> { new MultimediaItem { Index = 0, Link = "http://127.0.0.1/o.jpg" } });
            var details = await user.Profiles.GetProfileDetails(other.Id);
            Assert.Equal("Kari", details.FirstName);
            Assert.Equal("http://127.0.0.1/o.jpg", details.ProfilePictureUrl);
            var media = await user.Profiles.GetProfileMedia(other.Id);
            Assert.Equal("http://127.0.0.1/o.jpg", Assert.Single(media.Images).Link);
            Assert.Empty(media.Videos);
            // An unknown id fails with HttpRequestException, not RestException.
            await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(() => user.Profiles.GetProfileDetails("nobody"));
        }

        [Fact]
        public async Task StarMatchAndUnmatch()
        {
            var user = await StandIn.SignedIn();
            var other = await StandIn.SignedIn();
            Assert.Equal(UserProfileReplies.OK, await user.Profiles.SendStar(other.Id));
            // A repeated star gives StarAlreadySent, a star in the reverse direction gives
            // StarAlreadyReceived, and an unknown id gives OtherUserNotExist.
            Assert.Equal(UserProfileReplies.StarAlreadySent, await user.Profiles.SendStar(other.Id));
            Assert.Equal(UserProfileReplies.StarAlreadyReceived, await other.Profiles.SendStar(user.Id));
            Assert.Equal(UserProfileReplies.OtherUserNotExist, await user.Profiles.SendStar("nobody"));

            var third = await StandIn.SignedIn();
            Assert.Equal(UserProfileReplies.OK, await user.Profiles.SendMatch(third.Id));
            // Repeating a pending request returns RejectedPendingMatch. After acceptance, a
            // request returns MatchAlreadyExists.
            Assert.Equal(UserProfileReplies.RejectedPendingMatch, await user.Profiles.SendMatch(third.Id));
            Assert.Equal(UserProfileReplies.OK, await third.Messages.AcceptMatchAsync("Hi there!", user.Id));
            Assert.Equal(third.Id, Assert.Single((await user.Profiles.GetMatchesAsync()).MatchList).Id);
            Assert.Equal(UserProfileReplies.MatchAlreadyExists, await user.Profiles.SendMatch(third.Id));

            Assert.Equal(UserProfileReplies.OK, await user.Profiles.DeleteMatch(third.Id));
            Assert.Empty((await user.Profiles.GetMatchesAsync()).MatchList);
            // Deleting a match that is already gone returns NotFound.
            Assert.Equal(UserProfileReplies.NotFound, await user.Profiles.DeleteMatch(third.Id));
        }

        [Fact]
        public async Task ReportGoesToTheAdminMessages()
        {
            var user = await StandIn.SignedIn();
            var other = await StandIn.SignedIn();
            await user.Profiles.ReportProfile(other.Id, AdminMessageTypes.InAppropriateText, null);
            var message = Assert.Single(await user.Messages.GetAdminMessagesAsync());
            // The report text names the reported id and is filed as a user-to-admin chat.
            // Reporting an unknown id throws.
            Assert.Contains(other.Id, message.Text);
            Assert.Equal(ChatMessageTypes.User_Admin_Chat, message.ChatMessageType);
            await Assert.ThrowsAsync<RestException>(() => user.Profiles.ReportProfile("nobody", AdminMessageTypes.Other, "x"));
        }
    }
}
