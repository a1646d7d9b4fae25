// Stand-ins for the app's plug-ins: Xamarin.Facebook (a sign-in service: not rebuilt; a login is
// completed from the activity result the host hands it), Plugin.InAppBilling (answers unpaid),
// Plugin.Permissions, FFImageLoading.Forms, CarouselView.FormsPlugin and Plugin.MediaManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Facebook
{
    public class FacebookException : Java.Lang.Throwable
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    public class AccessToken : Java.Lang.Object
    {
        public AccessToken(string token, string userId, Java.Util.Date expires, ICollection<string> permissions)
        {
            Token = token;
            UserId = userId;
            Expires = expires;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string Token { get; }
        public string UserId { get; }
        public Java.Util.Date Expires { get; }
        public ICollection<string> Permissions { get; }
    }

    public interface IFacebookCallback
    {
        void OnSuccess(Java.Lang.Object result);
        void OnCancel();
        void OnError(FacebookException error);
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        /// <summary>
        /// Hands the result of a login activity to the callback registered for it: OK with an
        /// "access_token" extra is a login, Canceled is a cancel, anything else an error.
        /// </summary>
        private class CallbackManager : ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                if (requestCode != Login.LoginManager.RequestCode)
                    return false;
                var callback = Login.LoginManager.Instance.Callbacks.FirstOrDefault(c => c.Manager == this).Callback;
                if (callback == null)
                    return false;
                var token = data?.GetStringExtra("access_token");
                if (resultCode == (int)Result.Ok && token != null)
                {
                    var permissions = data.GetStringExtra("permissions")?.Split(',') ?? Login.LoginManager.Instance.RequestedPermissions;
                    AccessToken.CurrentAccessToken = new AccessToken(token, data.GetStringExtra("user_id"), new Java.Util.Date(data.GetLongExtra("expires", 0)), permissions.ToList());
                    callback.OnSuccess(new Login.LoginResult(AccessToken.CurrentAccessToken));
                }
                else if (resultCode == (int)Result.Canceled)
                {
                    callback.OnCancel();
                }
                else
                {
                    callback.OnError(new FacebookException(data?.GetStringExtra("error") ?? "Login failed"));
                }
                return true;
            }
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; }
    }

    public class LoginManager
    {
        /// <summary>
        /// The request code of the login activity, which its result comes back with.
        /// </summary>
        public const int RequestCode = 64206;

        public static LoginManager Instance { get; } = new LoginManager();

        internal List<(ICallbackManager Manager, IFacebookCallback Callback)> Callbacks { get; } = new List<(ICallbackManager, IFacebookCallback)>();

        public string[] RequestedPermissions { get; private set; } = new string[0];

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => Callbacks.Add((callbackManager, callback));

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            // Only records the permissions, which a result with no "permissions" extra falls back
            // to. Unlike the Facebook SDK, no login activity is started, so the result must be
            // handed to OnActivityResult with RequestCode.
            RequestedPermissions = permissions?.ToArray() ?? new string[0];
        }

        public void LogOut() => AccessToken.CurrentAccessToken = null;
    }
}

namespace Xamarin.Facebook.AppEvents
{
    public static class AppEventsLogger
    {
        public static int Activations { get; private set; }

        /// <summary>
        /// Only counts calls; the Facebook SDK's ActivateApp logs an app activation event.
        /// </summary>
        public static void ActivateApp(Application application) => Activations++;
    }
}

namespace Plugin.InAppBilling
{
    /// <summary>
    /// No app store here: every purchase result comes back unpaid.
    /// </summary>
    public static class InAppBillingImplementation
    {
        public static List<(int RequestCode, bool Paid)> Results { get; } = new List<(int, bool)>();

        public static void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Results.Add((requestCode, false));
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Dictionary<string, bool> Granted { get; } = new Dictionary<string, bool>();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Only records each answer in Granted; the plugin's own method completes its pending
            // permission requests.
            for (var i = 0; i < permissions.Length && i < grantResults.Length; i++)
                Granted[permissions[i]] = grantResults[i] == Android.Content.PM.Permission.Granted;
        }
    }
}

namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace CarouselView.FormsPlugin.Android
{
    public static class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace Plugin.MediaManager.Abstractions
{
    /// <summary>
    /// The view a video player shows its picture on.
    /// </summary>
    public interface IVideoSurface
    {
    }

    public interface IVideoPlayer
    {
        IVideoSurface RenderSurface { get; set; }
        Task Play(string url);
    }
}

namespace Plugin.MediaManager
{
    public class MediaManager
    {
        public Abstractions.IVideoPlayer VideoPlayer { get; set; }
    }

    public static class CrossMediaManager
    {
        public static MediaManager Current { get; } = new MediaManager();
    }
}

namespace Plugin.MediaManager.Forms
{
    /// <summary>
    /// The Forms element that shows the media manager's video.
    /// </summary>
    public class VideoView : Xamarin.Forms.View
    {
    }
}
