/*
 * Tests how ServerAccess builds request addresses. A named server type or a custom root selects
 * the base, and each endpoint appends a path, the ZUMO-API-VERSION parameter, a Key naming the
 * operation and any extra parameters. A known root maps back to its type, and UnKnown is refused.
 */
using System;
using BRINENOR.Common.Models;
using Xunit;

namespace BRINENOR.Tests.Models
{
    public class ServerAccessTests
    {
        [Fact]
        public void NamedServerBuildsKeyedAddress()
        {
            var access = new ServerAccess(ServerAccess.ServerUrlType.Production);
            Assert.Equal("https://appserver.example/tables/UserProfile?ZUMO-API-VERSION=2.0.0&Key=GetStar", access.GetStarUrl);
            Assert.Equal(ServerAccess.ServerUrlType.Production, access.CurrentUrlType);
        }

        [Fact]
        public void DefaultServerIsSep2018AndGetsTrailingSlash()
        {
            var access = new ServerAccess();
            // The parameterless constructor picks Sep_2018_1, and the website address gets a
            // trailing slash.
            Assert.Equal(ServerAccess.ServerUrlType.Sep_2018_1, access.CurrentUrlType);
            Assert.Equal("https://appserver-prod-sep-2018-1.example/", access.WebSiteUrl);
        }

        [Fact]
        public void CustomRootIsUnknownAndKnownRootIsRecognised()
        {
            // A root that matches no known server gives UnKnown, and a slash is inserted before
            // the path when the root lacks one.
            var custom = new ServerAccess("http://127.0.0.1:5000");
            Assert.Equal(ServerAccess.ServerUrlType.UnKnown, custom.CurrentUrlType);
            Assert.Equal("http://127.0.0.1:5000/api/Configuration?ZUMO-API-VERSION=2.0.0", custom.GetConfigurationUrl);

            var known = new ServerAccess("https://appserver-prod-jul-2018-1.example");
            Assert.Equal(ServerAccess.ServerUrlType.Jul_2018_1, known.CurrentUrlType);
        }

        [Fact]
        public void UnknownTypeIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new ServerAccess(ServerAccess.ServerUrlType.UnKnown));
        }

        [Fact]
        public void KeysWithParameters()
        {
            var access = new ServerAccess("http://h/");
            // A root that already ends in a slash is not doubled. The boolean is written as True
            // and the platform by its enum name, and GetPhotosUrl with no argument leaves UserId
            // empty.
            Assert.Equal("http://h/tables/UserProfile?ZUMO-API-VERSION=2.0.0&Key=DeleteUser&OwnUserId=7&DeleteMyAccount=True", access.DeleteUserUrl("7", true));
            Assert.Equal("http://h/api/Configuration?ZUMO-API-VERSION=2.0.0&Key=GetAvailableSubscriptionTypes&Platform=Google", access.GetAvailableSubscriptionTypesUrl(IAPType.Google));
            Assert.Equal("http://h/tables/Multimedia?ZUMO-API-VERSION=2.0.0&Key=GetPhotos&UserId=", access.GetPhotosUrl());
        }

        [Fact]
        public void ChatMessagesWithoutUserAskForAll()
        {
            var access = new ServerAccess("http://h/");
            // A null user id asks for all chats with UserId=All.
            Assert.EndsWith("Key=GetChatMessages&UserId=All", access.GetChatMessagesUrl(null));
            Assert.EndsWith("Key=GetChatMessages&UserId=42", access.GetChatMessagesUrl("42"));
        }

        [Fact]
        public void LoginSendsPositionOnlyWithBothCoordinatesInInvariantCulture()
        {
            var access = new ServerAccess("http://h/");
            var previous = System.Globalization.CultureInfo.CurrentCulture;
            // nb-NO uses a comma as its decimal separator, so the dotted output shows the
            // coordinates ignore the current culture. The finally block restores the culture so
            // later tests are unaffected.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("nb-NO");
            try
            {
                Assert.EndsWith("Key=Login&Lat=59.91&Lng=10.75", access.LoginUrl(59.91, 10.75));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = previous;
            }
            // With one coordinate null, neither Lat nor Lng is sent.
            Assert.EndsWith("Key=Login", access.LoginUrl(59.91, null));
        }
    }
}
