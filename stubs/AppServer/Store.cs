// Part of the app server stand-in: the accounts, profiles, matches, chat and media it keeps in
// memory, and the work of each call that the DAL makes.
using System.Security.Cryptography;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using BRINENOR.Common.Models.Tools;
using Newtonsoft.Json;
using IConfiguration = Microsoft.Extensions.Configuration.IConfiguration;

namespace BRINENOR.StandIn
{
    /// <summary>
    /// Keeps accounts, sign-in tokens, stars, match requests, matches, chat, media slots and debug
    /// entries in memory, and turns each call into a Reply holding an HTTP status and a body for
    /// Program.cs to serialize. Handle chooses the work from the path joined to the Key query
    /// value. It first runs the calls that need no token, then looks the token up and refuses the
    /// rest when it is unknown. It then runs the two Multimedia calls that reach blob storage
    /// before taking the lock, and the others inside a lock on the Store. Matches are kept as id
    /// pairs ordered by Pair, so both users find the same entry.
    /// </summary>
    public record Reply(int Status, object Body = null);

    public class Account
    {
        public string Password;
        public MyUserProfile Profile = new MyUserProfile();
        public MatchCriteria Criteria;
        public GpsPosition Position;
        public List<Car> Cars = new List<Car>();
        public List<Boat> Boats = new List<Boat>();
        public List<Zone> Zones = new List<Zone>();
        public List<MultimediaItem> Photos = new List<MultimediaItem>();
        public List<MultimediaItem> Videos = new List<MultimediaItem>();
        public List<FacebookMultimedia> FacebookMedia = new List<FacebookMultimedia>();
        public HashSet<string> Rejected = new HashSet<string>();
        public List<NoviceItems> Hints = new List<NoviceItems>();
        public string Id => Profile.Id;
    }

    public class Store
    {
        private readonly IConfiguration settings;
        private readonly Blobs blobs;
        private readonly string outbox;
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, (string Password, string Code)> pending = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> resetCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        private readonly HashSet<(string From, string To)> stars = new HashSet<(string, string)>();
        private readonly HashSet<(string From, string To)> matchRequests = new HashSet<(string, string)>();
        private readonly HashSet<(string, string)> matches = new HashSet<(string, string)>();
        private readonly List<ChatMessage> chat = new List<ChatMessage>();
        private readonly List<DebugLogInfo> debugLog = new List<DebugLogInfo>();
        private readonly HashSet<string> paidReceipts = new HashSet<string>();

        public Store(IConfiguration settings, Blobs blobs)
        {
            this.settings = settings;
            this.blobs = blobs;
            outbox = Path.GetFullPath(settings["Outbox"] ?? "outbox");
            Directory.CreateDirectory(outbox);
        }

        private static Reply Ok(object body = null) => new Reply(200, body ?? "OK");
        private static Reply Fail(int status, string why) => new Reply(status, why);
        private static Reply Answer(UserProfileReplies reply) => new Reply(200, reply);

        public async Task<Reply> Handle(string path, string key, string token, Func<string, string> query, string body)
        {
            T Read<T>() => JsonConvert.DeserializeObject<T>(body);
            // Calls made before sign-in carry no token.
            switch (path + "#" + key)
            {
                case "api/Configuration#": return Ok(settings.GetSection("Configuration").Get<Configuration>());
                case "api/UserLogin#CreateAccount": lock (this) return CreateAccount(Read<SdLoginData>());
                case "api/UserLogin#ActivateAccount": lock (this) return ActivateAccount(Read<SdLoginData>());
                case "api/UserLogin#Login": lock (this) return LoginSd(Read<SdLoginData>());
                case "api/UserLogin#RecoverPassword": lock (this) return RecoverPassword(Read<SdLoginData>());
                case "api/UserLogin#RecoverPasswordSetNew": lock (this) return SetNewPassword(Read<SdLoginData>());
            }

            Account me;
            lock (this)
                tokens.TryGetValue(token ?? string.Empty, out me);
            // The client reads 400 as an access token that the server no longer accepts.
            if (me == null)
                return Fail(400, "Unknown access token");

            switch (path + "#" + key)
            {
                case "tables/Multimedia#GetTempMediaBlobUrl":
                    return Ok(new MultimediaItem { Link = blobs.NewUploadUrl(""), Thumbnail = blobs.NewUploadUrl("-thumbnail") });
                case "tables/Multimedia#UpdateMedia":
                    return await UpdateMedia(me, Read<List<MultimediaItem>>());
            }

            lock (this)
            {
                var other = query("UserId");
                switch (path + "#" + key)
                {
                    case "tables/UserProfile#Login":
                        if (double.TryParse(query("Lat"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat)
                            && double.TryParse(query("Lng"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng))
                            me.Position = new GpsPosition(lat, lng);
                        return Ok(ProfileOf(me));
                    case "tables/UserProfile#GetMyUserProfile": return Ok(ProfileOf(me));
                    case "tables/UserProfile#PutOwnUserProfile": return PutProfile(me, Read<MyUserProfile>());
                    case "tables/UserProfile#GetMatchCriteria": return new Reply(200, me.Criteria);
                    case "tables/UserProfile#PutMatchCriteria": me.Criteria = Read<MatchCriteria>(); return Ok();
                    case "tables/UserProfile#SetCurrentPosition": me.Position = Read<GpsPosition>(); return Ok();
                    case "tables/UserProfile#DeleteUser": return new Reply(200, DeleteUser(me, query("OwnUserId"), query("DeleteMyAccount")));
                    case "tables/UserProfile#GetCars": return Ok(me.Cars);
                    case "tables/UserProfile#AddCar": return Add(me.Cars, Read<Car>(), c => c.Id, (c, id) => c.Id = id);
                    case "tables/UserProfile#UpdateCar": return Update(me.Cars, Read<Car>(), c => c.Id);
                    case "tables/UserProfile#RemoveCar": return Remove(me.Cars, other, c => c.Id);
                    case "tables/UserProfile#GetBoats": return Ok(me.Boats);
                    case "tables/UserProfile#AddBoat": return Add(me.Boats, Read<Boat>(), b => b.Id, (b, id) => b.Id = id);
                    case "tables/UserProfile#UpdateBoat": return Update(me.Boats, Read<Boat>(), b => b.Id);
                    case "tables/UserProfile#RemoveBoat": return Remove(me.Boats, other, b => b.Id);
                    case "tables/UserProfile#GetZones": return Ok(me.Zones);
                    case "tables/UserProfile#AddZone": return AddZone(me, Read<Zone>());
                    case "tables/UserProfile#RemoveZone": return Remove(me.Zones, other, z => z.Id);
                    case "tables/UserProfile#VerifySubscription": return VerifySubscription(me, Read<IAPReceipt>());
                    case "api/Configuration#GetAvailableSubscriptionTypes":
                        return Ok(settings.GetSection("Subscriptions:" + query("Platform")).Get<List<IAPSubscriptionInfo>>() ?? new List<IAPSubscriptionInfo>());
                    case "tables/UserProfile#GetPossibleMatchingPersons": return Ok(Search(me));
                    case "tables/UserProfile#GetUserDetails": return Find(other) is Account a ? Ok(DetailsOf(me, a)) : Fail(404, "No such user");
                    case "tables/UserProfile#RejectOtherUser": me.Rejected.Add(other); return Ok();
                    case "tables/UserProfile#UnRejectOtherUser": return me.Rejected.Remove(other) ? Ok() : Fail(404, "Not rejected");
                    case "tables/UserProfile#GetMyMatches":
                        return Ok(new MyMatches { MatchList = accounts.Values.Where(a => matches.Contains(Pair(me.Id, a.Id))).Select(a => DetailsOf(me, a)).ToList() });
                    case "tables/UserProfile#SendStar": return Answer(SendStar(me, other));
                    case "tables/UserProfile#MatchOtherUser": return Answer(SendMatchRequest(me, other));
                    case "tables/UserProfile#UnmatchOtherUser": return Answer(matches.Remove(Pair(me.Id, other)) ? UserProfileReplies.OK : UserProfileReplies.NotFound);
                    case "tables/UserProfile#AcceptMatch":
                        return Accept(me, Read<AcceptMatch>(), matchRequests, UserProfileReplies.NotFound);
                    case "tables/UserProfile#AcceptStar":
                        return Accept(me, Read<AcceptStar>(), stars, UserProfileReplies.NoStarReceived);
                    case "tables/UserProfile#AbortMatchAccept":
                        return Ok(matchRequests.Remove((other, me.Id)) ? "OK" : nameof(UserProfileReplies.NotFound));
                    case "tables/ChatItem#PostChatMessage": return PostChat(me, Read<ChatMessage>());
                    case "tables/ChatItem#GetChatMessages":
                        return Ok(chat.Where(m => m.ChatMessageType == ChatMessageTypes.User_User_Chat && (m.SenderId == me.Id || m.RecipientId == me.Id)
                            && (other == "All" || m.SenderId == other || m.RecipientId == other)).ToList());
                    case "tables/ChatItem#PostAdminMessage": return Report(me, Read<AdminMessage>());
                    case "tables/ChatItem#GetAdminChatMessages":
                        return Ok(chat.Where(m => m.ChatMessageType == ChatMessageTypes.User_Admin_Chat && (m.SenderId == me.Id || m.RecipientId == me.Id)).ToList());
                    case "api/Facebook#GetFacebookPictures": return Ok(me.FacebookMedia.Where(m => m.Length == TimeSpan.Zero).ToList());
                    case "api/Facebook#GetFacebookVideos": return Ok(me.FacebookMedia.Where(m => m.Length != TimeSpan.Zero).ToList());
                    case "tables/Multimedia#UpdatePhotos": return PutInSlots(me.Photos, Read<List<MultimediaItem>>(), MultimediaTypes.Photo);
                    case "tables/Multimedia#UpdateVideos": return PutInSlots(me.Videos, Read<List<MultimediaItem>>(), MultimediaTypes.Video);
                    case "tables/Multimedia#SwapMultimedia": return Swap(me.Photos, Read<List<MultimediaItem>>());
                    case "tables/Multimedia#DeleteMultimedia": return DeleteMedia(me, Read<List<MultimediaItem>>());
                    case "tables/Multimedia#GetPhotos": return MediaOf(other, me, a => a.Photos);
                    case "tables/Multimedia#GetVideos": return MediaOf(other, me, a => a.Videos);
                    case "api/NoviceItems#GetNoviceItems": return Ok(me.Hints);
                    case "api/NoviceItems#PostNoviceItems": me.Hints = Read<List<NoviceItems>>(); return Ok();
                    case "tables/InfoMessages#GetCurrentInfoMessage": return new Reply(200, CurrentInfoMessage());
                    case "api/DebugLog#PostDebugInfo":
                        var log = Read<DebugLogInfo>();
                        debugLog.Add(log);
                        Console.WriteLine($"Debug log from {me.Profile.EmailAddress} ({log.AppVersion}, {log.CallingDevice}): {log.Activity}");
                        return Ok();
                }
            }

            return Fail(404, "No such call");
        }

        #region Accounts

        private Reply CreateAccount(SdLoginData data)
        {
            if (AccountValidator.IsEmailValid(data.UserName) != EmailValidationResult.Valid)
                return Fail(422, "Invalid e-mail address");
            if (accounts.ContainsKey(data.UserName))
                return Fail(409, "The account exists");
            var code = NewCode(AccountValidator.ActivationCodeLength);
            pending[data.UserName] = (data.Password, code);
            Mail(data.UserName, data.Subject, data.Body, code);
            return Ok();
        }

        private Reply ActivateAccount(SdLoginData data)
        {
            if (!pending.TryGetValue(data.UserName, out var wanted) || wanted.Code != data.Code || wanted.Password != data.Password)
                return Fail(403, "Wrong activation code");
            pending.Remove(data.UserName);
            var account = new Account { Password = data.Password };
            account.Profile.Id = Guid.NewGuid().ToString("N");
            account.Profile.EmailAddress = data.UserName;
            accounts[data.UserName] = account;
            Mail(data.UserName, data.Subject, data.Body, null);
            return Ok();
        }

        private Reply LoginSd(SdLoginData data)
        {
            if (!accounts.TryGetValue(data.UserName ?? string.Empty, out var account) || account.Password != data.Password)
                return Fail(401, "Wrong user name or password");
            if (data.Latitude.HasValue && data.Longitude.HasValue)
                account.Position = new GpsPosition(data.Latitude.Value, data.Longitude.Value);
            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            tokens[token] = account;
            // The body is the login response as JSON, sent again as a JSON string.
            return new Reply(200, JsonConvert.SerializeObject(new LoginResponse { Token = token }));
        }

        private Reply RecoverPassword(SdLoginData data)
        {
            if (!accounts.TryGetValue(data.UserName ?? string.Empty, out var account)
                || !string.Equals(account.Profile.FirstName, data.FirstName, StringComparison.OrdinalIgnoreCase)
                || account.Profile.BirthDate?.Date != data.BirthDate?.Date)
                return Fail(404, "No account fits");
            var code = NewCode(AccountValidator.ResetCodeLength);
            resetCodes[data.UserName] = code;
            Mail(data.UserName, data.Subject, data.Body, code);
            return Ok();
        }

        private Reply SetNewPassword(SdLoginData data)
        {
            if (!resetCodes.TryGetValue(data.UserName ?? string.Empty, out var code) || code != data.Code)
                return Fail(403, "Wrong reset code");
            resetCodes.Remove(data.UserName);
            accounts[data.UserName].Password = data.Password;
            Mail(data.UserName, data.Subject, data.Body, null);
            return Ok();
        }

        private bool DeleteUser(Account me, string ownUserId, string deleteMyAccount)
        {
            if (ownUserId != me.Id || deleteMyAccount != bool.TrueString)
                return false;
            accounts.Remove(me.Profile.EmailAddress);
            foreach (var token in tokens.Where(t => t.Value == me).Select(t => t.Key).ToList())
                tokens.Remove(token);
            matches.RemoveWhere(m => m.Item1 == me.Id || m.Item2 == me.Id);
            return true;
        }

        private static string NewCode(int length)
        {
            return string.Concat(Enumerable.Range(0, length).Select(_ => RandomNumberGenerator.GetInt32(10)));
        }

        private void Mail(string to, string subject, string body, string code)
        {
            var text = $"To: {to}\nSubject: {subject}\n\n{body}\n" + (code == null ? string.Empty : $"Code: {code}\n");
            Console.WriteLine("Mail sent:\n" + text);
            File.WriteAllText(Path.Combine(outbox, $"{to}-{DateTime.UtcNow.Ticks}.txt"), text);
        }

        #endregion

        #region Profile

        private MyUserProfile ProfileOf(Account account)
        {
            var profile = account.Profile;
            var status = UserProfileStatus.Valid;
            if (string.IsNullOrEmpty(profile.FirstName)) status |= UserProfileStatus.FirstName_Missing;
            if (!profile.BirthDate.HasValue) status |= UserProfileStatus.BirthDate_Missing;
            if (!profile.Gender.HasValue) status |= UserProfileStatus.Gender_Missing;
            if (account.Photos.Count == 0) status |= UserProfileStatus.Picture_Missing;
            if (account.Zones.Count == 0) status |= UserProfileStatus.SD_Profile_Zone_Missing;
            if (account.Criteria == null) status |= UserProfileStatus.MatchCriteriaMissing;
            profile.UserProfileStatus = status;
            profile.ProfilePictureUrl = account.Photos.OrderBy(p => p.Index).FirstOrDefault()?.Link;
            return profile;
        }

        private Reply PutProfile(Account me, MyUserProfile profile)
        {
            // The id, the e-mail address and the subscription are the server's.
            profile.Id = me.Id;
            profile.EmailAddress = me.Profile.EmailAddress;
            profile.ExpirationDate = me.Profile.ExpirationDate;
            me.Profile = profile;
            return Ok();
        }

        private static Reply Add<T>(List<T> list, T item, Func<T, string> id, Action<T, string> setId)
        {
            if (!string.IsNullOrEmpty(id(item)))
                return Fail(409, "Already added");
            setId(item, Guid.NewGuid().ToString("N"));
            list.Add(item);
            return Ok(item);
        }

        private static Reply Update<T>(List<T> list, T item, Func<T, string> id)
        {
            var index = list.FindIndex(i => id(i) == id(item));
            if (index < 0)
                return Fail(404, "Not found");
            list[index] = item;
            return Ok(item);
        }

        private static Reply Remove<T>(List<T> list, string removeId, Func<T, string> id)
        {
            return Ok(list.RemoveAll(i => id(i) == removeId) > 0 ? "OK" : nameof(UserProfileReplies.NotFound));
        }

        private Reply AddZone(Account me, Zone zone)
        {
            if (me.Zones.Count >= settings.GetSection("Configuration").Get<Configuration>().MaxZones)
                return Fail(409, "Too many zones");
            return Add(me.Zones, zone, z => z.Id, (z, id) => z.Id = id);
        }

        public void MarkPaid(string receipt)
        {
            lock (this)
                paidReceipts.Add(receipt);
        }

        private Reply VerifySubscription(Account me, IAPReceipt receipt)
        {
            var product = settings.GetSection("Subscriptions:" + receipt.Platform).Get<List<IAPSubscriptionInfo>>()?.FirstOrDefault(p => p.ProductId == receipt.ProductId);
            // The app store stand-in answers unpaid unless a test marked the receipt paid.
            if (product == null || receipt.Receipt == null || !paidReceipts.Remove(receipt.Receipt))
                return Fail(402, "The app store does not confirm the purchase");
            var from = me.Profile.HasValidSubscription ? me.Profile.ExpirationDate.Value : DateTime.UtcNow;
            me.Profile.ExpirationDate = from.AddMonths(product.Months);
            return Ok();
        }

        #endregion

        #region Other users

        private Account Find(string id) => accounts.Values.FirstOrDefault(a => a.Id == id);

        private static (string, string) Pair(string a, string b) => string.CompareOrdinal(a, b) < 0 ? (a, b) : (b, a);

        private MatchSearchResult Search(Account me)
        {
            var result = new MatchSearchResult { Profiles = new List<OtherUserProfileDetails>() };
            if (me.Criteria == null)
                result.MatchSearchStatus = MatchSearchStatus.NoMatchCriteria;
            else if (me.Zones.Count == 0)
                result.MatchSearchStatus = MatchSearchStatus.NotInValidZone;
            else
                result.Profiles = accounts.Values.Where(a => a != me && !me.Rejected.Contains(a.Id) && !matches.Contains(Pair(me.Id, a.Id)) && Fits(me, a))
                    .Select(a => DetailsOf(me, a)).ToList();
            return result;
        }

        private static bool Fits(Account me, Account other)
        {
            var c = me.Criteria;
            var p = other.Profile;
            if (c.Gender != Genders.All && p.Gender != c.Gender) return false;
            if (p.Age < c.MinimumAge || p.Age > (c.MaximumAge ?? int.MaxValue)) return false;
            if (p.Height < (c.MinimumHeight ?? 0) || p.Height > (c.MaximumHeight ?? int.MaxValue)) return false;
            if ((c.MustHaveCar && other.Cars.Count == 0) || (c.MustHaveBoat && other.Boats.Count == 0)) return false;
            if ((!c.MaySmoke && p.Smokes) || (!c.MayDrinkAlcohol && p.DrinksAlcohol) || (!c.MayHaveAnimalAllergy && p.HasAnimalAllergy)) return false;
            return c.MaximumDistance <= 0 || !(Distance(me, other) > c.MaximumDistance);
        }

        /// <summary>
        /// Metres between the two users' positions on a sphere, null when either has none.
        /// </summary>
        private static double? Distance(Account a, Account b)
        {
            if (a.Position == null || b.Position == null)
                return null;
            double Rad(double degrees) => degrees * Math.PI / 180;
            var dLat = Rad(b.Position.Latitude - a.Position.Latitude);
            var dLng = Rad(b.Position.Longitude - a.Position.Longitude);
            var h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Rad(a.Position.Latitude)) * Math.Cos(Rad(b.Position.Latitude)) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
        }

        private OtherUserProfileDetails DetailsOf(Account me, Account other)
        {
            var p = ProfileOf(other);
            return new OtherUserProfileDetails
            {
                Id = p.Id, FirstName = p.FirstName, Age = p.Age, Gender = p.Gender, Height = p.Height, Description = p.Description,
                Profession = p.Profession, Purpose = p.Purpose, ProfilePictureUrl = p.ProfilePictureUrl, Distance = (Distance(me, other) ?? 0) / 1000,
            };
        }

        private UserProfileReplies SendStar(Account me, string otherId)
        {
            if (Find(otherId) == null || otherId == me.Id) return UserProfileReplies.OtherUserNotExist;
            if (matches.Contains(Pair(me.Id, otherId))) return UserProfileReplies.MatchAlreadyExists;
            if (stars.Contains((me.Id, otherId))) return UserProfileReplies.StarAlreadySent;
            if (stars.Contains((otherId, me.Id))) return UserProfileReplies.StarAlreadyReceived;
            stars.Add((me.Id, otherId));
            return UserProfileReplies.OK;
        }

        private UserProfileReplies SendMatchRequest(Account me, string otherId)
        {
            if (Find(otherId) == null || otherId == me.Id) return UserProfileReplies.OtherUserNotExist;
            if (matches.Contains(Pair(me.Id, otherId))) return UserProfileReplies.MatchAlreadyExists;
            if (!matchRequests.Add((me.Id, otherId))) return UserProfileReplies.RejectedPendingMatch;
            return UserProfileReplies.OK;
        }

        /// <summary>
        /// Accepts the request or star that the recipient sent: the two are matched, and the message
        /// is their first chat message.
        /// </summary>
        private Reply Accept(Account me, ChatMessage message, HashSet<(string From, string To)> requests, UserProfileReplies missing)
        {
            if (!requests.Remove((message.RecipientId, me.Id)))
                return Answer(missing);
            matches.Add(Pair(me.Id, message.RecipientId));
            AddChat(me, message, ChatMessageTypes.User_User_Chat);
            return Answer(UserProfileReplies.OK);
        }

        #endregion

        #region Chat

        private void AddChat(Account me, ChatMessage message, ChatMessageTypes type)
        {
            chat.Add(new ChatMessage(message.Text, message.RecipientId)
            {
                Id = Guid.NewGuid().ToString("N"), SenderId = me.Id, ChatMessageType = type, Sent = DateTimeOffset.UtcNow,
            });
        }

        private Reply PostChat(Account me, ChatMessage message)
        {
            // A message with no recipient goes to the admin.
            if (string.IsNullOrEmpty(message.RecipientId))
            {
                AddChat(me, message, ChatMessageTypes.User_Admin_Chat);
                return Ok();
            }
            if (!matches.Contains(Pair(me.Id, message.RecipientId)))
                return Fail(403, "Not matched");
            AddChat(me, message, ChatMessageTypes.User_User_Chat);
            return Ok();
        }

        private Reply Report(Account me, AdminMessage report)
        {
            if (Find(report.ReportedUserId) == null)
                return Fail(404, "No such user");
            AddChat(me, new ChatMessage($"{report.TypeOfMessage} ({report.ReportedUserId}): {report.Message}"), ChatMessageTypes.User_Admin_Chat);
            return Ok();
        }

        #endregion

        #region Media

        public Reply SetFacebookMedia(string userName, List<FacebookMultimedia> media)
        {
            lock (this)
            {
                if (!accounts.TryGetValue(userName, out var account))
                    return Fail(404, "No such user");
                account.FacebookMedia = media;
                return Ok();
            }
        }

        private async Task<Reply> UpdateMedia(Account me, List<MultimediaItem> items)
        {
            foreach (var item in items)
            {
                item.Link = await blobs.Uploaded(item.Link);
                if (item.Link == null)
                    return Fail(404, "Nothing was uploaded there");
                if (item.Thumbnail != null && (item.Thumbnail = await blobs.Uploaded(item.Thumbnail)) == null)
                    return Fail(404, "No thumbnail was uploaded");
            }
            lock (this)
                return PutInSlots(me.Photos, items.Where(i => i.MultimediaType == MultimediaTypes.Photo).ToList(), MultimediaTypes.Photo).Status == 200
                    ? PutInSlots(me.Videos, items.Where(i => i.MultimediaType == MultimediaTypes.Video).ToList(), MultimediaTypes.Video)
                    : Fail(422, "Bad slot");
        }

        private static Reply PutInSlots(List<MultimediaItem> slots, List<MultimediaItem> items, MultimediaTypes type)
        {
            if (items.Any(i => i.Index < 0 || string.IsNullOrEmpty(i.Link)))
                return Fail(422, "Bad slot");
            foreach (var item in items)
            {
                item.MultimediaType = type;
                slots.RemoveAll(s => s.Index == item.Index);
                slots.Add(item);
            }
            slots.Sort((a, b) => a.Index.CompareTo(b.Index));
            return Ok();
        }

        private static Reply Swap(List<MultimediaItem> slots, List<MultimediaItem> pair)
        {
            if (pair.Count != 2)
                return Fail(422, "Two items are swapped");
            var a = slots.FirstOrDefault(s => s.Index == pair[0].Index);
            var b = slots.FirstOrDefault(s => s.Index == pair[1].Index);
            if (a == null || b == null)
                return Fail(404, "Empty slot");
            (a.Index, b.Index) = (b.Index, a.Index);
            slots.Sort((x, y) => x.Index.CompareTo(y.Index));
            return Ok();
        }

        private static Reply DeleteMedia(Account me, List<MultimediaItem> items)
        {
            foreach (var item in items)
            {
                var slots = item.MultimediaType == MultimediaTypes.Video ? me.Videos : me.Photos;
                if (slots.RemoveAll(s => s.Index == item.Index) == 0)
                    return Fail(404, "Empty slot");
            }
            return Ok();
        }

        private Reply MediaOf(string userId, Account me, Func<Account, List<MultimediaItem>> media)
        {
            var account = string.IsNullOrEmpty(userId) ? me : Find(userId);
            return account == null ? Fail(404, "No such user") : Ok(media(account));
        }

        #endregion

        private InfoMessage CurrentInfoMessage()
        {
            var message = settings.GetSection("InfoMessage").Get<InfoMessage>();
            var now = DateTimeOffset.UtcNow;
            return message == null || message.ValidFrom > now || message.ValidTo < now ? null : message;
        }

        public Reply DebugLog()
        {
            lock (this)
                return Ok(debugLog.ToList());
        }
    }
}
