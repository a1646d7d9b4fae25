/*
 * Android implementation of IFacebookService, registered with DependencyService, that turns the
 * Facebook SDK's callback-based login into a Task. The constructor registers this object as the
 * LoginManager callback. LoginWithReadPermissions creates a pending task and starts login, and the
 * activity has to forward OnActivityResult here so the callback manager can call OnSuccess,
 * OnCancel or OnError, which complete that task. Native tokens are converted to
 * FacebookAccessToken, with the expiry read from Java milliseconds.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Facebook.Login;
using Xamarin.Forms;
using Java.Interop;
using Java.Lang;
using BRINENOR.App.Interfaces;
using BRINENOR.App.Droid.FacebookHelpers;
using BRINENOR.App.FacbookHelpers;
using Xamarin.Facebook;

[assembly: Dependency(typeof(FacebookServiceAndroid))]
namespace BRINENOR.App.Droid.FacebookHelpers
{
	public class FacebookServiceAndroid : Java.Lang.Object, IFacebookService, IFacebookCallback
	{
		private readonly ICallbackManager callbackManager = CallbackManagerFactory.Create();
        TaskCompletionSource<FacebookLoginResult> completionSource;

        /// <summary>
        /// This is null if the registered IFacebookService is some other type.
        /// </summary>
        public static FacebookServiceAndroid Instance => DependencyService.Get<IFacebookService>() as FacebookServiceAndroid;

        public FacebookServiceAndroid()
		{
			LoginManager.Instance.RegisterCallback(callbackManager, this);
		}

		public FacebookAccessToken AccessToken
		{
			get
			{
				var accessToken = Xamarin.Facebook.AccessToken.CurrentAccessToken;
				return accessToken == null ? null : CreateFromNativeToken(accessToken);
			}
		}

		public Task<FacebookLoginResult> LoginWithReadPermissions(string[] readPermissions = null)
		{
            // Each call replaces the pending source, so callbacks complete only the most recent
            // call's task.
            completionSource = new TaskCompletionSource<FacebookLoginResult>();
			// Login is started from Forms.Context cast to an Activity.
			LoginManager.Instance.LogInWithReadPermissions((Forms.Context as Android.App.Activity), readPermissions);

			return completionSource.Task;
		}

        public void Logout()
        {
            LoginManager.Instance.LogOut();
        }

        public void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            callbackManager?.OnActivityResult(requestCode, (int)resultCode, data);
        }

        public void OnCancel()
        {
            // TrySetResult does not throw if the task is already completed, so a repeated callback
            // is ignored.
            completionSource?.TrySetResult(new FacebookLoginResult { LoginState = FacebookLoginState.Cancelled });
        }

        public void OnError(FacebookException error)
        {
            completionSource?.TrySetResult(new FacebookLoginResult { LoginState = FacebookLoginState.Failed, ErrorString = error?.Message });
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            var loginResult = result.JavaCast<LoginResult>();
            // A result that cannot be cast to LoginResult is reported as Failed with a null error
            // string.
            if (loginResult == null)
            {
                OnError(null);
                return;
            }

            completionSource?.TrySetResult(new FacebookLoginResult
            {
                AccessToken = CreateFromNativeToken(loginResult.AccessToken),
                LoginState = FacebookLoginState.Success
            });
        }

		private FacebookAccessToken CreateFromNativeToken(AccessToken nativeAccessToken)
		{
			return new FacebookAccessToken
			{
				Token = nativeAccessToken.Token,
				UserId = nativeAccessToken.UserId,
				ExpireAt = FromJavaDateTime(nativeAccessToken.Expires.Time),
				Permissions = nativeAccessToken.Permissions
			};
		}

		/// <summary>
		/// Java times are milliseconds since the Unix epoch in UTC. For example, 1000 gives one
		/// second after the epoch, and null gives DateTimeOffset.MinValue.
		/// </summary>
		private DateTimeOffset FromJavaDateTime(long? longTimeMillis)
		{
			var epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return !longTimeMillis.HasValue ? DateTimeOffset.MinValue
				: epochStart.AddMilliseconds((double)longTimeMillis);
		}
	}
}
