/*
 * Covers zones and their configured limit, hints stored on the server, the info message,
 * configuration, and logging through DatabaseLogger and LogRepository. Hint saving and log writing
 * complete after the calls that start them return. Two tests therefore poll for up to 50 tries 100
 * ms apart, about five seconds, before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Logger;
using BRINENOR.Common.Models;
using Newtonsoft.Json;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    public class ServiceTests
    {
        /// <summary>
        /// The version code and name combine into AppVersion "12 - 1.2". DeviceInfo gets a fresh
        /// value per test so its log entries can be picked out.
        /// </summary>
        private class Info : ISdInfo
        {
            public int Code => 12;
            public string Name => "1.2";
            public string DeviceInfo { get; set; }
        }

        [Fact]
        public async Task ZonesAddListDelete()
        {
            var user = await StandIn.SignedIn();
            await user.Zones.AddZone(new Zone(new GpsPosition(59.9, 10.7)) { ZoneName = "Oslo" });
            var zone = Assert.Single(await user.Zones.GetZonesAsync());
            Assert.Equal("Oslo", zone.ZoneName);
            await user.Zones.DeleteZone(zone.Id);
            Assert.Empty(await user.Zones.GetZonesAsync());
            // ThrowsAsync<Exception> matches the exact type, so a second delete must throw plain
            // Exception.
            await Assert.ThrowsAsync<Exception>(() => user.Zones.DeleteZone(zone.Id));
        }

        [Fact]
        public async Task ZonesAreLimitedByConfiguration()
        {
            var user = await StandIn.SignedIn();
            // MaxZones comes from the server configuration. Adding that many zones works, and one
            // more throws.
            var max = (await new ConfigRepository(user.ServerAccess).GetConfiguration()).MaxZones;
            for (var i = 0; i < max; i++)
                await user.Zones.AddZone(new Zone(new GpsPosition(i, i)));
            await Assert.ThrowsAsync<RestException>(() => user.Zones.AddZone(new Zone(new GpsPosition(9, 9))));
        }

        [Fact]
        public async Task HintsAreSavedAndReadBack()
        {
            var user = await StandIn.SignedIn();
            Assert.Empty(await user.Hints.GetHints());
            user.Users.HintController.RemoveHint(HintKey.ChatClose);
            // RemoveHint saves in the background, so the test polls until the server has the key.
            for (var i = 0; i < 50 && (await user.Hints.GetHints()).Count == 0; i++)
                await Task.Delay(100);
            Assert.Equal(new[] { HintKey.ChatClose }, await user.Hints.GetHints());
            // Reinitialising reads the done hints back from the server, so the key stays hidden.
            await user.Users.InitializeHintController(user.Tokens.AccessToken);
            Assert.False(user.Users.HintController.ShouldDisplayHint(HintKey.ChatClose));
        }

        [Fact]
        public async Task InfoMessageAndConfigurationComeFromTheSettings()
        {
            var user = await StandIn.SignedIn();
            Assert.False(string.IsNullOrEmpty((await user.Info.GetCurrentInfoMessage()).Message));
            // The configuration is read through a ServerAccess that has no token.
            var configuration = await new ConfigRepository(new ServerAccess(StandIn.Url)).GetConfiguration();
            Assert.Equal(TimeSpan.FromSeconds(30), configuration.MaximumVideoLength);
        }

        [Fact]
        public async Task LoggingReachesTheServerAboveTheLevel()
        {
            var user = await StandIn.SignedIn();
            var device = Guid.NewGuid().ToString();
            // At level Warning the Debug entry is dropped. The two Error calls together produce
            // the five entries expected below.
            var logger = new DatabaseLogger(new LogRepository(user.ServerAccess, new Info { DeviceInfo = device }, user.Tokens)) { LogLevel = LogLevel.Warning };
            logger.Log(LogLevel.Debug, "dropped");
            logger.Log(LogLevel.Error, "kept");
            logger.Log(LogLevel.Error, new InvalidOperationException("broken", new ArgumentException("inner")));

            List<DebugLogInfo> mine = null;
            for (var i = 0; i < 50 && (mine == null || mine.Count < 5); i++)
            {
                await Task.Delay(100);
                using (var client = new HttpClient())
                    mine = JsonConvert.DeserializeObject<List<DebugLogInfo>>(await client.GetStringAsync(StandIn.Url + "stub/debuglog"))
                        .Where(l => l.CallingDevice == device).ToList();
            }
            Assert.Equal(5, mine.Count);
            Assert.All(mine, l => Assert.Equal("12 - 1.2", l.AppVersion));
            // Each activity starts with the calling method's name, followed by the message.
            Assert.Contains(mine, l => l.Activity.StartsWith("LoggingReachesTheServerAboveTheLevel: kept"));
            Assert.Contains(mine, l => l.Activity.Contains("InvalidOperationException - broken"));
            Assert.Contains(mine, l => l.Activity.Contains("ArgumentException - inner"));
            Assert.DoesNotContain(mine, l => l.Activity.Contains("dropped"));
        }

        [Fact]
        public async Task LoggingBeforeLoginIsSwallowed()
        {
            // With no token available, LogError completes without throwing.
            var repository = new LogRepository(new ServerAccess(StandIn.Url), new Info(), new AccessTokenProivider());
            await repository.LogError(new Exception("nobody is logged in"));
        }
    }
}
