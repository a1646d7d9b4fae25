/*
 * The Android launcher activity starts the shared Forms app. OnCreate sets the toolbar and tab
 * layouts, initializes the renderers and Forms, reads the package version and any notification
 * extras from the launching intent, hooks three global exception events, disables any earlier App
 * and loads a new one. Back presses, permission results and activity results are passed on to the
 * App, the permissions plugin, billing and Facebook helpers. All three exception hooks lead to one
 * logger call and are removed in OnDestroy. A second class, registered as a Forms dependency,
 * treats an exception as a network error by walking its inner-exception chain looking for an
 * unknown-host failure.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Content.PM;
using BRINENOR.App.Droid.FacebookHelpers;
using BRINENOR.App.Droid.PushNotification;
using Plugin.InAppBilling;
using BRINENOR.App.Droid.CustomRenderer;
using BRINENOR.App.Droid.Util;
using BRINENOR.App.Util;
using BRINENOR.Common.Models;
using Plugin.Permissions;
using FFImageLoading.Forms.Droid;
using CarouselView.FormsPlugin.Android;
using BRINENOR.App.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(BRINENOR.App.Droid.AndroidNetworkErrorClassifier))]
namespace BRINENOR.App.Droid
{
    [Activity(
        Label = "BRINENOR LorreRix",
        MainLauncher = true,
        Icon = "@drawable/icon",
        Theme = "@style/MainTheme",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize,
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class FormsActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        App app;

        /// <summary>
        /// Because the method is async void, Android regains control at the first await; the
        /// default back handling only runs afterwards, and only when the App reports it did not
        /// consume the press.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (!await app.AndroidBackButtonPressed())
            {
                base.OnBackPressed();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // The plugin sees the result first so its pending permission requests resolve before
            // the base handling runs.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // Both layout resources are static and are assigned before base.OnCreate so the base
            // activity inflates these layouts.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            //The are instantiated here, becasue the the video controller requires the android version code
            Plugin.MediaManager.CrossMediaManager.Current.VideoPlayer = new Controls.VideoPlayerImplementation();
            VideoViewRenderer.Init();

            CachedImageRenderer.Init(false);

            Xamarin.Forms.Forms.Init(this, bundle);

            AndroidBug5497WorkaroundForXamarinAndroid.AssistActivity(this);

            CarouselViewRenderer.Init();

            //This sets the info of the current app
            Android.Content.Context context = ApplicationContext;
            Android.Content.PM.PackageInfo version = context.PackageManager.GetPackageInfo(context.PackageName, 0);

            // This yields null when the launching intent carries no notification type, so a normal
            // launch passes null to App.
            PushMessageContent pushMessageContent = CreateNotificationMessageFromIntentExtras();

            var sdInfo = new SdInfo(version.VersionCode, version.VersionName, "Android");

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

            // An App from an earlier activity instance can still be current when the activity is
            // created again; it is disabled before the new App is loaded.
            if (App.CurrentApp != null)
            {
                App.CurrentApp.Disable();
            }

            app = new App(sdInfo, pushMessageContent);
            this.LoadApplication(app);
        }

        //This code handles in which state the user opens the app. 
        //If the app is not running at all or if it is re activated by push notification the pushMessageContent can contain information on how to handle the activation. 
        private PushMessageContent CreateNotificationMessageFromIntentExtras()
        {
            BRINENOR.Common.Models.Notification? notificationType = GetNotificationTypeFromIntentExtra();

            if (notificationType == null)
            {
                return null;
            }

            // A missing NextPage extra becomes (NextPage)0, and missing Id or PageParameter extras
            // come back as null.
            return new PushMessageContent(notificationType.Value, Intent.GetStringExtra(IntentExtraName.Id), (NextPage)Intent.GetIntExtra(IntentExtraName.NextPage, 0), Intent.GetStringExtra(IntentExtraName.PageParameter));
        }

        private BRINENOR.Common.Models.Notification? GetNotificationTypeFromIntentExtra()
        {
            // int.MinValue marks an absent extra, which gives null. Any other value is cast
            // without a range check: an extra of 2 becomes (Notification)2.
            int notificationTypeAsInt = Intent.GetIntExtra(IntentExtraName.NotificationType, int.MinValue);
            if (notificationTypeAsInt == int.MinValue)
            {
                return null;
            }

            return (BRINENOR.Common.Models.Notification)notificationTypeAsInt;
        }

        protected override void OnResume()
		{
			base.OnResume();

            Xamarin.Facebook.AppEvents.AppEventsLogger.ActivateApp(Application);
        }

        protected override void OnDestroy()
        {
            // The handlers are static events, so they are removed with the activity.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;

            base.OnDestroy();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Android.Content.Intent data)
        {
            // Every result reaches both billing and Facebook, whatever the requestCode; each
            // handler picks out its own codes.
            base.OnActivityResult(requestCode, resultCode, data);
            InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);
            FacebookServiceAndroid.Instance.OnActivityResult(requestCode, resultCode, data);
        }

        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            UnhandledException(e.Exception);
        }

        void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            UnhandledException(e.Exception);
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed object, so a thrown non-Exception becomes null and is then
            // ignored.
            UnhandledException(e.ExceptionObject as Exception);
        }

        void UnhandledException(Exception e)
        {
            // Errors are logged only while an App is current; before App creation they are
            // dropped.
            if (e != null)
                App.CurrentApp?.Logger.Log(BRINENOR.Common.Logger.LogLevel.Error, e);
        }
    }

    public class AndroidNetworkErrorClassifier : NetworkErrorClassifierBase
    {
        /// <summary>
        /// Only the InnerException chain is followed. An exception whose inner exception wraps an
        /// UnknownHostException returns true after two recursive calls, and a chain ending without
        /// one returns false.
        /// </summary>
        public override bool IsNetworkError(Exception ex)
        {
            if (ex is Java.Net.UnknownHostException)
                return true;

            if (ex.InnerException != null)
                return IsNetworkError(ex.InnerException);

            return false;
        }
    }
}
