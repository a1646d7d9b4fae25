using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    /// <summary>
    /// The repositories joined as the app joins them, against the server stand-in that ./test.sh
    /// starts (BRINENOR_SERVER_URL, BRINENOR_OUTBOX).
    /// </summary>
    public class StandIn
    {
        /// <summary>
        /// When the variable is unset, a loopback port is used. The value ends in a slash because
        /// callers append paths straight onto it (Url + path).
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("BRINENOR_SERVER_URL") ?? "http://127.0.0.1:5199/";
        /// <summary>
        /// A relative value resolves against the working directory. This folder must exist, or
        /// Directory.GetFiles in MailedCode throws.
        /// </summary>
        public static readonly string Outbox = Environment.GetEnvironmentVariable("BRINENOR_OUTBOX") ?? "outbox";

        /// <summary>
        /// Every repository below gets these same two instances, so whatever is kept in Tokens is
        /// shared by all of them.
        /// </summary>
        public readonly ServerAccess ServerAccess = new ServerAccess(Url);
        public readonly AccessTokenProivider Tokens = new AccessTokenProivider();
        public readonly HintRepository Hints;
        public readonly UserRepository Users;
        public readonly ProfileRepository Profiles;
        public readonly MessageRepository Messages;
        public readonly ZoneRepository Zones;
        public readonly InfoRepository Info;
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no dashes, so each instance gets its own
        /// account. MailedCode also uses the address as the mail file prefix.
        /// </summary>
        public readonly string UserName = $"u{Guid.NewGuid():N}@example.org";
        public const string Password = "Secret123";

        public StandIn()
        {
            Hints = new HintRepository(ServerAccess, Tokens);
            // UserRepository takes Hints, so Hints has to be built first.
            Users = new UserRepository(ServerAccess, Hints, Tokens);
            Profiles = new ProfileRepository(ServerAccess, Tokens);
            Messages = new MessageRepository(ServerAccess, Tokens);
            Zones = new ZoneRepository(ServerAccess, Tokens);
            Info = new InfoRepository(ServerAccess, Tokens);
        }

        /// <summary>
        /// CurrentUserProfile must be filled first, for example by the login and profile reload in
        /// SignedIn.
        /// </summary>
        public string Id => Users.CurrentUserProfile.Id;

        /// <summary>
        /// The code in the newest mail to the user, or null.
        /// </summary>
        public string MailedCode()
        {
            // Files matching "<user>-*.txt" are ordered by full path and the last one is taken.
            // With no match, mail is null.
            var mail = Directory.GetFiles(Outbox, UserName + "-*.txt").OrderBy(f => f).LastOrDefault();
            // Takes the digits after "Code: ". For example, a mail containing "Code: 4821" yields
            // "4821".
            var match = mail == null ? null : Regex.Match(File.ReadAllText(mail), @"Code: (\d+)");
            // Null when there is no mail or no match. ActivateAccount in SignedIn then receives
            // null.
            return match?.Success == true ? match.Groups[1].Value : null;
        }

        /// <summary>
        /// A new account, activated and logged in, with a first name, a birth date and a gender.
        /// </summary>
        public static async Task<StandIn> SignedIn(Genders gender = Genders.Female, int age = 30)
        {
            var user = new StandIn();
            Assert.True(await user.Users.CreateAccount(user.UserName, Password, "Welcome", "Your code"));
            // Depends on the activation mail already being in Outbox when CreateAccount returns.
            Assert.True(await user.Users.ActivateAccount(user.UserName, Password, user.MailedCode(), "Activated", "Done"));
            var (token, profile) = await user.Users.LoginSdAsync(user.UserName, Password, new GpsPosition(59.91, 10.75));
            Assert.NotNull(token);
            profile.FirstName = "Kari";
            // Going back one day more than age years means the birthday has already passed. For
            // example, with age 30 the user is exactly 30 today, not on the boundary.
            profile.BirthDate = DateTime.Today.AddYears(-age).AddDays(-1);
            profile.Gender = gender;
            await user.Users.SaveUserAsync(new UserProfile(profile, null, null, null));
            await user.Users.GetMyProfile();
            return user;
        }

        /// <summary>
        /// Uses a new HttpClient for each call. StringContent sends the body as text/plain, and
        /// EnsureSuccessStatusCode throws HttpRequestException on any status outside 2xx.
        /// </summary>
        public static async Task StubCall(HttpMethod method, string path, string body)
        {
            using (var client = new HttpClient())
            {
                var response = await client.SendAsync(new HttpRequestMessage(method, Url + path) { Content = new StringContent(body) });
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
