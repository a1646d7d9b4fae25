/*
 * Posts debug log entries to the server, tagging each with the device description and an app
 * version string built once from the ISdInfo code and name. Any failure while posting is caught
 * and dropped, so logging never throws to its callers.
 */
using System;
using System.Threading.Tasks;
using BRINENOR.Common.Models;
using DebugLogInfo = BRINENOR.Common.Models.DebugLogInfo;

namespace BRINENOR.Common.DAL
{
    public class LogRepository : RepositoryBase, ILogRepository
    {
        private readonly string deviceInfo;
        private readonly string appVersion;


        public LogRepository(BRINENOR.Common.Models.ServerAccess serverAccess, ISdInfo info, IAccessTokenProivider accessTokenProivider)
          : base(serverAccess, accessTokenProivider)
        {
            deviceInfo = info.DeviceInfo;
            // For example, code 12 and name Beta give "12 - Beta".
            appVersion = $"{info.Code} - {info.Name}";
        }

        public async Task LogError(Exception exception)
        {
            await LogMessage(exception.Message + Environment.NewLine + exception.StackTrace);
        }

        public async Task LogMessage(string message)
        {
            try
            {
                var log = new DebugLogInfo
                {
                    Activity = message,
                    AppVersion = appVersion,
                    CallingDevice = deviceInfo
                };
                // Uses the provider's current token; a null token makes HttpPostRequest throw,
                // which the catch below swallows.
                await HttpPostRequest(ServerAccess.PostDebugLogMessagesUrl, log, AccessToken);
            }
            catch (Exception )
            {
            }
        }
    }



}
