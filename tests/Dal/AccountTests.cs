/*
 * Exercises the account calls of the users repository, one scenario per test: registration with a
 * mailed code, activation, both login forms, saving a profile with owned cars and a boat, match
 * criteria, subscriptions, position and token handling. Each test builds its own users through
 * StandIn, so the tests share nothing but the server behind StandIn.Url. Failures surface in three
 * ways that are each checked here. They are a false or null return, a RestException carrying a
 * status code, or an exception about the access token: ArgumentNullException when none is set and
 * TokenExpiredException when the server rejects it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.DAL.Exceptions;
using BRINENOR.Common.Models;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    public class AccountTests
    {
        [Fact]
        public async Task SdAccountCreateActivateLoginRecoverReset()
        {
            var user = new StandIn();
            Assert.True(await user.Users.CreateAccount(user.UserName, StandIn.Password, "Welcome", "Your code"));
            // MailedCode reads back the code mailed by CreateAccount, and ActivateAccount must get
            // that exact code together with the same password.
            var code = user.MailedCode();
            Assert.Equal(6, code.Length);
            Assert.True(await user.Users.ActivateAccount(user.UserName, StandIn.Password, code, "Activated", "Done"));

            // The token returned by LoginSdAsync is also stored in user.Tokens (Assert.Same), and
            // that stored token is what the later authenticated calls on this StandIn use.
            var (token, profile) = await user.Users.LoginSdAsync(user.UserName, StandIn.Password, new GpsPosition(1, 2));
            Assert.Equal(SdToken.HeaderName, token.Header);
            Assert.Same(token, user.Tokens.AccessToken);
            Assert.Equal(user.UserName, profile.EmailAddress);
            // A new account has no done hints yet, so the AddZone hint is still shown.
            Assert.True(user.Users.HintController.ShouldDisplayHint(HintKey.AddZone));

            profile.FirstName = "Kari";
            profile.BirthDate = new DateTime(1990, 5, 17);
            // Name and birth date are saved first because RecoverAccount on the next line must
            // match them. The null arguments add no car or boat.
            await user.Users.SaveUserAsync(new UserProfile(profile, null, null, null));
            Assert.True(await user.Users.RecoverAccount(user.UserName, "Kari", new DateTime(1990, 5, 17), "Reset", "Your code"));
            // RecoverAccount mails a new code, and ResetPassword consumes it here.
            Assert.True(await user.Users.ResetPassword(user.UserName, "NewSecret1", user.MailedCode(), "Changed", "Done"));

            // A second StandIn starts with no token, so this login shows that the new password
            // works on its own and maps to the same profile id.
            var again = new StandIn();
            var (_, relogged) = await again.Users.LoginSdAsync(user.UserName, "NewSecret1", new GpsPosition(1, 2));
            Assert.Equal(profile.Id, relogged.Id);
        }

        [Fact]
        public async Task AccountErrorsAreReportedAsFalseOrNull()
        {
            var user = new StandIn();
            // A malformed address is refused with false rather than an exception.
            Assert.False(await user.Users.CreateAccount("no-at-sign", StandIn.Password, "s", "b"));
            Assert.True(await user.Users.CreateAccount(user.UserName, StandIn.Password, "s", "b"));
            // This always sends a six-digit code that differs from the mailed one. If the mailed
            // code is "000000", "111111" is sent; otherwise "000000" is sent. So activation must
            // fail.
            Assert.False(await user.Users.ActivateAccount(user.UserName, StandIn.Password, "000000" == user.MailedCode() ? "111111" : "000000", "s", "b"));
            Assert.True(await user.Users.ActivateAccount(user.UserName, StandIn.Password, user.MailedCode(), "s", "b"));
            // An address that is already registered is refused, so a duplicate create returns
            // false.
            Assert.False(await user.Users.CreateAccount(user.UserName, StandIn.Password, "s", "b"));

            // A wrong password yields a (null, null) tuple instead of throwing.
            var (token, profile) = await user.Users.LoginSdAsync(user.UserName, "wrong", new GpsPosition());
            Assert.Null(token);
            Assert.Null(profile);
            // Recovery fails because no profile with this name and birth date was saved. A reset
            // with an arbitrary code then fails as well.
            Assert.False(await user.Users.RecoverAccount(user.UserName, "Nobody", DateTime.Today, "s", "b"));
            Assert.False(await user.Users.ResetPassword(user.UserName, "x", "123456", "s", "b"));
        }

        [Fact]
        public async Task LocationLoginReturnsOwnProfileWithMissingItems()
        {
            var user = await StandIn.SignedIn();
            // LoginAsync returns the profile and also makes that same instance CurrentUserProfile.
            // The status flags then report what the profile still lacks.
            var profile = await user.Users.LoginAsync(60.39, 5.32);
            Assert.Same(profile, user.Users.CurrentUserProfile);
            Assert.Equal("Kari", profile.FirstName);
            Assert.True(profile.UserProfileStatus.HasFlag(UserProfileStatus.Picture_Missing));
            Assert.True(profile.UserProfileStatus.HasFlag(UserProfileStatus.MatchCriteriaMissing));
            Assert.False(profile.UserProfileStatus.HasFlag(UserProfileStatus.FirstName_Missing));
            Assert.NotNull(user.Users.HintController);
        }

        [Fact]
        public async Task DeleteUserOnlyDeletesOwnAccount()
        {
            var user = await StandIn.SignedIn();
            // Any id other than the signed-in user's gives false and leaves the current profile in
            // place.
            Assert.False(await user.Users.DeleteUserAsync("someone-else"));
            Assert.NotNull(user.Users.CurrentUserProfile);
            Assert.True(await user.Users.DeleteUserAsync(user.Id));
            Assert.Null(user.Users.CurrentUserProfile);
            // After deletion the stored token no longer authenticates, so reading the profile
            // throws TokenExpiredException.
            await Assert.ThrowsAsync<TokenExpiredException>(() => user.Users.GetMyProfile());
        }

        [Fact]
        public async Task SaveProfileWithCarsAndBoat()
        {
            var user = await StandIn.SignedIn();
            var profile = user.Users.CurrentUserProfile;
            profile.Profession = "Pilot";
            // A new Car and a boat without ids are created on save, giving exactly one car and one
            // boat.
            await user.Users.SaveUserAsync(new UserProfile(profile, new Car(), null, new Boat { BoatType = BoatType.Yacht, Size = 40 }));
            Assert.Equal("Pilot", (await user.Users.GetMyProfile()).Profession);
            var car = Assert.Single(await user.Users.GetCars());
            var boat = await user.Users.GetBoat();
            Assert.Equal(BoatType.Yacht, boat.BoatType);

            // Owned items with ids are updated, given-up ones removed.
            boat.Size = 45;
            car.HasCar = false;
            // The fetched car with HasCar false is removed, and the new Car in the second slot is
            // added. That leaves one car with a different id. The boat keeps its id and is updated
            // to size 45.
            await user.Users.SaveUserAsync(new UserProfile(profile, car, new Car(), boat));
            Assert.Equal(45, (await user.Users.GetBoat()).Size);
            Assert.NotEqual(car.Id, Assert.Single(await user.Users.GetCars()).Id);

            // HasBoat false deletes the boat, so GetBoat then returns null.
            boat.HasBoat = false;
            await user.Users.SaveUserAsync(new UserProfile(profile, null, null, boat));
            Assert.Null(await user.Users.GetBoat());
        }

        [Fact]
        public async Task ProfileWithCriteriaAndReadingTheCriteria()
        {
            var user = await StandIn.SignedIn();
            // Criteria read as null until the first SaveUserAsync that passes criteria.
            Assert.Null(await user.Users.GetMatchCriteriaAsync());
            var criteria = new MatchCriteria { MinimumAge = 25, MaximumAge = 40, Gender = Genders.Male, MaximumDistanceKm = 50 };
            user.Users.CurrentUserProfile.Description = "Hello";
            await user.Users.SaveUserAsync(user.Users.CurrentUserProfile, criteria);
            var read = await user.Users.GetMatchCriteriaAsync();
            Assert.Equal(40, read.MaximumAge);
            // MaximumDistanceKm is read back in metres: 50 km × 1000 = 50000.
            Assert.Equal(50000, read.MaximumDistance);
            Assert.Equal("Hello", (await user.Users.GetMyProfile()).Description);
        }

        [Fact]
        public async Task SubscriptionsListAndVerify()
        {
            var user = await StandIn.SignedIn();
            var products = await user.Users.GetAvailableSubscriptionTypes(IAPType.Google);
            Assert.Contains(products, p => p.Months == 6);
            // The Google listing leaves out products whose id carries the ios suffix.
            Assert.DoesNotContain(products, p => p.ProductId == "subscription.1month.ios");

            var receipt = new IAPReceipt { Platform = IAPType.Google, ProductId = products[0].ProductId, Receipt = Guid.NewGuid().ToString() };
            // An unpaid receipt is refused with 402 Payment Required, and the profile stays
            // without a valid subscription.
            var refused = await Assert.ThrowsAsync<RestException>(() => user.Users.VerifySubscriptionAsync(receipt));
            Assert.Equal(System.Net.HttpStatusCode.PaymentRequired, refused.StatusCode);
            Assert.False((await user.Users.GetMyProfile()).HasValidSubscription);

            // Posting the receipt string to stub/paid makes the server accept that receipt on the
            // next verification.
            await StandIn.StubCall(HttpMethod.Post, "stub/paid", receipt.Receipt);
            await user.Users.VerifySubscriptionAsync(receipt);
            Assert.True((await user.Users.GetMyProfile()).HasValidSubscription);
        }

        [Fact]
        public async Task PositionIsSetAndUsedForDistance()
        {
            var user = await StandIn.SignedIn();
            Assert.True(await user.Users.SetCurrentPositionAsync(new GpsPosition(59.91, 10.75)));
            var other = await StandIn.SignedIn();
            Assert.True(await other.Users.SetCurrentPositionAsync(new GpsPosition(60.39, 5.32)));
            var details = await user.Profiles.GetProfileDetails(other.Id);
            // The two positions are roughly 0.48° apart in latitude and 2.7° in longitude-scaled
            // distance, which comes to about 305 km. Distance is therefore given in kilometres.
            Assert.InRange(details.Distance, 300, 310);
        }

        [Fact]
        public async Task TokenHandling()
        {
            var user = new StandIn();
            // Without any access token, calls throw ArgumentNullException. With a token the server
            // does not accept, they throw TokenExpiredException.
            await Assert.ThrowsAsync<ArgumentNullException>(() => user.Users.GetMyProfile());
            await Assert.ThrowsAsync<ArgumentNullException>(() => user.Zones.AddZone(new Zone()));

            user.Tokens.AccessToken = new SdToken("no-longer-valid");
            await Assert.ThrowsAsync<TokenExpiredException>(() => user.Zones.AddZone(new Zone(new GpsPosition(1, 1))));
        }
    }
}
