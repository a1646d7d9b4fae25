using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid;
using BRINENOR.App.Droid.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using BRINENOR.App.Droid.PushNotification;
using BRINENOR.App.FacbookHelpers;
using BRINENOR.App.Interfaces;
using BRINENOR.App.Util;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using BRINENOR.Tests.Dal;
using Newtonsoft.Json;
using Plugin.MediaManager;
using Xamarin.Facebook.Login;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BRINENOR.Tests.Droid
{
    [Collection("Android")]
    public class ActivityTests
    {
        [Fact]
        public void StartCreatesTheAppWiresItsClassesAndRegistersTheRenderers()
        {
            var activity = AndroidHost.Launch();

            Assert.NotNull(BRINENOR.App.App.CurrentApp);
            Assert.Null(BRINENOR.App.App.CurrentApp.PushMessageContent);
            Assert.IsType<UserRepository>(DependencyService.Get<IUserRepository>());
            Assert.Equal(StandIn.Url, DependencyService.Get<ServerAccess>().WebSiteUrl);
            Assert.Equal(Resource.Layout.Tabbar, FormsAppCompatActivity.TabLayoutResource);
            Assert.IsType<VideoPlayerImplementation>(CrossMediaManager.Current.VideoPlayer);
            // Each pair is a Forms element and the renderer the app must have registered for it.
            // Any other handler type fails the check.
            foreach (var (element, renderer) in new[] { (typeof(RoundedBoxView), typeof(RoundedBoxViewRenderer)), (typeof(Checkbox), typeof(CheckboxRenderer)),
                (typeof(Entry), typeof(CustomEntryRenderer)), (typeof(CustomScrollView), typeof(CustomScrollViewRenderer)), (typeof(AbsoluteLayout), typeof(CustomAbsoluteLayoutRenderer)) })
                Assert.Equal(renderer, Registrar.Registered.GetHandlerType(element));

            // The keyboard workaround shrinks the content to what the keyboard leaves visible.
            var content = activity.Window.DecorView.GetChildAt(0);
            // With a 1920-pixel window and an 800-pixel keyboard, the content height is set to
            // 1920 − 800 = 1120.
            activity.Window.KeyboardHeight = 800;
            activity.Window.DecorView.Layout(0, 0, 1080, 1920);
            Assert.Equal(1120, content.LayoutParameters.Height);
            // With no keyboard, the content gets MatchParent back instead of a fixed height.
            activity.Window.KeyboardHeight = 0;
            activity.Window.DecorView.Layout(0, 0, 1080, 1921);
            Assert.Equal(Android.Views.ViewGroup.LayoutParams.MatchParent, content.LayoutParameters.Height);
        }

        [Fact]
        public void PushLaunchKeepsTheNotificationInTheApp()
        {
            // Extras under the IntentExtraName keys become App.PushMessageContent. No NextPage
            // extra is given, so NextPage reads NotSpecified.
            AndroidHost.Launch(new Intent()
                .PutExtra(IntentExtraName.NotificationType, (int)Notification.No_Notifications)
                .PutExtra(IntentExtraName.Id, "match-7")
                .PutExtra(IntentExtraName.PageParameter, "chat"));

            var push = BRINENOR.App.App.CurrentApp.PushMessageContent;
            Assert.Equal(Notification.No_Notifications, push.Notification);
            Assert.Equal("match-7", push.Id);
            Assert.Equal(NextPage.NotSpecified, push.NextPage);
            Assert.Equal("chat", push.PageParameter);
        }

        [Fact]
        public async Task BackButtonGoesToThePageAndADisabledAppHandlesNothing()
        {
            var activity = AndroidHost.Launch();
            var navigation = new NavigationPage(new ContentPage());
            BRINENOR.App.App.CurrentApp.MainPage = navigation;
            await navigation.PushAsync(new ContentPage(), false);

            // The first press pops the pushed page and keeps the activity running. The second
            // press has only the root page left, so it finishes the activity.
            activity.OnBackPressed();
            Assert.False(activity.IsFinishing);
            Assert.Single(navigation.Navigation.NavigationStack);
            activity.OnBackPressed();
            Assert.True(activity.IsFinishing);

            var old = AndroidHost.Launch();
            var oldApp = BRINENOR.App.App.CurrentApp;
            oldApp.MainPage = new NavigationPage(new ContentPage());
            await oldApp.MainPage.Navigation.PushAsync(new ContentPage(), false);
            // A new launch replaces CurrentApp. The old activity's back press then finishes it
            // without popping the old app's stack, which keeps both pages.
            AndroidHost.Launch();
            Assert.NotSame(oldApp, BRINENOR.App.App.CurrentApp);
            old.OnBackPressed();
            Assert.True(old.IsFinishing);
            Assert.Equal(2, oldApp.MainPage.Navigation.NavigationStack.Count);
        }

        [Fact]
        public async Task FacebookLoginSucceedsIsCancelledOrFails()
        {
            var activity = AndroidHost.Launch();
            var facebook = DependencyService.Get<IFacebookService>();

            var login = facebook.LoginWithReadPermissions(new[] { "email" });
            // An Ok result under the login's request code completes the task. An expires value of
            // 86400000 ms after the epoch is one day later, which is 1970-01-02 UTC.
            activity.DeliverActivityResult(LoginManager.RequestCode, Result.Ok,
                new Intent().PutExtra("access_token", "token-1").PutExtra("user_id", "u1").PutExtra("expires", 86400000L));
            var result = await login;
            Assert.Equal(FacebookLoginState.Success, result.LoginState);
            Assert.Equal(new DateTimeOffset(1970, 1, 2, 0, 0, 0, TimeSpan.Zero), result.AccessToken.ExpireAt);
            Assert.Equal(new[] { "email" }, result.AccessToken.Permissions);
            Assert.Equal(("token-1", "u1"), (facebook.AccessToken.Token, facebook.AccessToken.UserId));
            // Logout clears the token that the service kept from the successful login.
            facebook.Logout();
            Assert.Null(facebook.AccessToken);

            login = facebook.LoginWithReadPermissions();
            // A result under another request code is ignored, so the login task stays pending
            // until its own code arrives.
            activity.DeliverActivityResult(1001, Result.Ok, new Intent());
            Assert.False(login.IsCompleted);
            // Canceled with no data maps to the Cancelled state.
            activity.DeliverActivityResult(LoginManager.RequestCode, Result.Canceled, null);
            Assert.Equal(FacebookLoginState.Cancelled, (await login).LoginState);

            login = facebook.LoginWithReadPermissions();
            // An "error" extra turns an Ok result into Failed and carries the message as
            // ErrorString.
            activity.DeliverActivityResult(LoginManager.RequestCode, Result.Ok, new Intent().PutExtra("error", "Permission denied"));
            result = await login;
            Assert.Equal((FacebookLoginState.Failed, "Permission denied"), (result.LoginState, result.ErrorString));
        }

        [Fact]
        public void BillingAndPermissionsResultsReachTheirPlugins()
        {
            var activity = AndroidHost.Launch();
            // The result reaches the billing plugin, which records the request code along with a
            // flag.
            activity.DeliverActivityResult(2002, Result.Ok, new Intent());
            Assert.Equal((2002, false), Plugin.InAppBilling.InAppBillingImplementation.Results.Last());

            // Names and grant results are paired by index: CAMERA is granted and RECORD_AUDIO is
            // denied.
            activity.OnRequestPermissionsResult(7, new[] { "android.permission.CAMERA", "android.permission.RECORD_AUDIO" },
                new[] { Android.Content.PM.Permission.Granted, Android.Content.PM.Permission.Denied });
            var granted = Plugin.Permissions.PermissionsImplementation.Current.Granted;
            Assert.True(granted["android.permission.CAMERA"]);
            Assert.False(granted["android.permission.RECORD_AUDIO"]);
        }

        [Fact]
        public void NetworkErrorsAreFoundInTheExceptionChain()
        {
            AndroidHost.Launch();
            var classifier = DependencyService.Get<NetworkErrorClassifierBase>();
            // The UnknownHostException sits two inner exceptions deep, so the classifier must walk
            // the whole chain. An inner TimeoutException does not count as a network error.
            Assert.True(classifier.IsNetworkError(new HttpRequestException("failed", new Exception("inner", new Java.Net.UnknownHostException("appserver.example")))));
            Assert.False(classifier.IsNetworkError(new HttpRequestException("failed", new TimeoutException())));
        }

        [Fact]
        public async Task UnhandledExceptionReachesTheServersDebugLogOnceATokenIsSet()
        {
            AndroidHost.Launch();
            var before = Guid.NewGuid().ToString();
            // Raised before the app has any access token, so this one must not reach the debug
            // log. The check for that comes at the end.
            Android.Runtime.AndroidEnvironment.RaiseThrowable(new InvalidOperationException(before));
            var user = await StandIn.SignedIn();
            // Hands the signed-in user's token to the app's own token provider. Only the throwable
            // raised after this is expected in the log.
            DependencyService.Get<IAccessTokenProivider>().AccessToken = user.Tokens.AccessToken;
            var marker = Guid.NewGuid().ToString();
            Android.Runtime.AndroidEnvironment.RaiseThrowable(new InvalidOperationException(marker));

            List<DebugLogInfo> log = null;
            for (var i = 0; i < 50 && (log == null || !log.Any(l => l.Activity.Contains(marker))); i++)
            {
                await Task.Delay(100);
                using (var client = new HttpClient())
                    log = JsonConvert.DeserializeObject<List<DebugLogInfo>>(await client.GetStringAsync(StandIn.Url + "stub/debuglog"));
            }
            // If polling ran out without the marker, First throws here and the test fails.
            var entry = log.First(l => l.Activity.Contains(marker));
            Assert.Contains("InvalidOperationException", entry.Activity);
            Assert.Equal(("1 - 1.0", "Android"), (entry.AppVersion, entry.CallingDevice));
            Assert.DoesNotContain(log, l => l.Activity.Contains(before));
        }
    }
}
