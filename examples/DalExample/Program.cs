// The DAL's main flow against the server stand-in (stubs/start.sh): the server is named by the
// setting BRINENOR_SERVER_URL, and the activation code is read from its outbox (BRINENOR_OUTBOX).
using System.Text.RegularExpressions;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;

// Both settings fall back to a local default when the environment variable is not set.
var serverAccess = new ServerAccess(Environment.GetEnvironmentVariable("BRINENOR_SERVER_URL") ?? "http://127.0.0.1:5199/");
var outbox = Environment.GetEnvironmentVariable("BRINENOR_OUTBOX") ?? Path.Combine("stubs", "outbox");
// The one token provider is handed to every repository below, so they all share it.
var tokens = new AccessTokenProivider();
var hints = new HintRepository(serverAccess, tokens);
var users = new UserRepository(serverAccess, hints, tokens);
var zones = new ZoneRepository(serverAccess, tokens);
var profiles = new ProfileRepository(serverAccess, tokens);
var messages = new MessageRepository(serverAccess, tokens);

// Makes a fresh account: the activation code is taken from the mail file that the server wrote to
// the outbox. The user then logs in, gets a name, gender and birth date, saves the profile with a
// new Car and adds one zone. It returns the server Id and the user name.
async Task<(string Id, string UserName)> CreateAndLogIn(string firstName, Genders gender)
{
    // The Guid in N format adds 32 hex digits, so each run signs up a user name not used before.
    var userName = $"{firstName.ToLowerInvariant()}.{Guid.NewGuid():N}@example.org";
    Console.WriteLine($"Create account {userName}: {await users.CreateAccount(userName, "Secret123", "Welcome", "Your activation code")}");
    // Single throws unless exactly one mail file in the outbox matches the user name.
    var mail = File.ReadAllText(Directory.GetFiles(outbox, userName + "-*.txt").Single());
    var code = Regex.Match(mail, @"Code: (\d+)").Groups[1].Value;
    Console.WriteLine($"Activate with code {code}: {await users.ActivateAccount(userName, "Secret123", code, "Activated", "Welcome aboard")}");
    var (token, profile) = await users.LoginSdAsync(userName, "Secret123", new GpsPosition(59.91, 10.75));
    Console.WriteLine($"Logged in as {profile.Id}, token in header {token.Header}");
    profile.FirstName = firstName;
    profile.Gender = gender;
    profile.BirthDate = new DateTime(1992, 3, 14);
    await users.SaveUserAsync(new UserProfile(profile, new Car(), null, null));
    await zones.AddZone(new Zone(new GpsPosition(59.91, 10.75)) { ZoneName = "Oslo" });
    return (profile.Id, userName);
}

var ola = await CreateAndLogIn("Ola", Genders.Male);
var kari = await CreateAndLogIn("Kari", Genders.Female);
// Kari logged in last, so this saves her match criteria: men aged 18 to 60 within 100 km.
await users.SaveUserAsync(users.CurrentUserProfile, new MatchCriteria { MinimumAge = 18, MaximumAge = 60, Gender = Genders.Male, MaximumDistanceKm = 100 });
Console.WriteLine($"Kari's profile status: {(await users.GetMyProfile()).UserProfileStatus}");
Console.WriteLine($"Kari's zones: {string.Join(", ", (await zones.GetZonesAsync()).Select(z => z.ZoneName))}");

var search = await profiles.SearchAsync();
Console.WriteLine($"Search: {search.MatchSearchStatus}, {search.Profiles.Count} found, Ola among them: {search.Profiles.Any(p => p.Id == ola.Id)}");
Console.WriteLine($"Send star to Ola: {await profiles.SendStar(ola.Id)}");

// Logging in as Ola again makes the message calls below act as him, from a slightly different
// position.
await users.LoginSdAsync(ola.UserName, "Secret123", new GpsPosition(59.92, 10.76));
Console.WriteLine($"Ola accepts the star: {await messages.AcceptStarAsync("Thank you for the star!", kari.Id)}");
await messages.SendMessageAsync("Shall we meet for a coffee?", kari.Id);
foreach (var message in await messages.GetMessagesAsync(kari.Id))
    Console.WriteLine($"Chat {message.Sent:HH:mm:ss} {(message.SenderId == ola.Id ? "Ola" : "Kari")}: {message.Text}");
