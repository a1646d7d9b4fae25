using System;
using System.Threading.Tasks;
using BRINENOR.App.Util;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Logger;
using BRINENOR.Common.Models;
using Xamarin.Forms;

namespace BRINENOR.App
{
    /// <summary>
    /// The shared app: joins the server access, the access token holder and the repositories, and
    /// hands them to the pages through DependencyService.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// The setting that points the app at another server than ServerAccess's default.
        /// </summary>
        public const string ServerUrlSetting = "BRINENOR_SERVER_URL";

        private bool isDisabled;

        public App(SdInfo sdInfo, PushMessageContent pushMessageContent)
        {
            CurrentApp = this;
            PushMessageContent = pushMessageContent;

            var url = Environment.GetEnvironmentVariable(ServerUrlSetting);
            var serverAccess = string.IsNullOrEmpty(url) ? new ServerAccess() : new ServerAccess(url);
            var accessTokenProivider = new AccessTokenProivider();
            var hintRepository = new HintRepository(serverAccess, accessTokenProivider);
            LogRepository = new LogRepository(serverAccess, sdInfo, accessTokenProivider);
            Logger = new DatabaseLogger(LogRepository);

            DependencyService.RegisterSingleton(serverAccess);
            DependencyService.RegisterSingleton<IAccessTokenProivider>(accessTokenProivider);
            DependencyService.RegisterSingleton<IHintRepository>(hintRepository);
            DependencyService.RegisterSingleton<IUserRepository>(new UserRepository(serverAccess, hintRepository, accessTokenProivider));
            DependencyService.RegisterSingleton<IProfileRepository>(new ProfileRepository(serverAccess, accessTokenProivider));
            DependencyService.RegisterSingleton<IMessageRepository>(new MessageRepository(serverAccess, accessTokenProivider));
            DependencyService.RegisterSingleton<IZoneRepository>(new ZoneRepository(serverAccess, accessTokenProivider));
            DependencyService.RegisterSingleton<IInfoRepository>(new InfoRepository(serverAccess, accessTokenProivider));
            DependencyService.RegisterSingleton<IConfigRepository>(new ConfigRepository(serverAccess));
            DependencyService.RegisterSingleton<ILogRepository>(LogRepository);
            DependencyService.RegisterSingleton<LoggerBase>(Logger);
        }

        /// <summary>
        /// The newest App; an activity created again disables the one before.
        /// </summary>
        public static App CurrentApp { get; private set; }

        /// <summary>
        /// What the push notification that opened the app asks for, or null.
        /// </summary>
        public PushMessageContent PushMessageContent { get; }

        public ILogRepository LogRepository { get; }

        public DatabaseLogger Logger { get; }

        public void Disable()
        {
            isDisabled = true;
        }

        /// <summary>
        /// True when the current page handled the back press; a disabled App handles nothing.
        /// </summary>
        public Task<bool> AndroidBackButtonPressed()
        {
            return Task.FromResult(!isDisabled && MainPage != null && MainPage.SendBackButtonPressed());
        }
    }
}
