// Stand-in for Mono.Android's Android.App, Android.Content, Android.OS and Android.Util: an activity
// that a host (a test or the example) launches, resources read from the app's own Resources folder,
// and a package manager that reads the app's manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        P = 28,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The API level of the device; a host sets it to run either branch of a renderer.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Sp = 2,
    }

    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed at 2 unless a host changes it, whereas Android takes the density from the device's
        /// screen.
        /// </summary>
        public float Density { get; set; } = 2f;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public class PackageInfo
    {
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
    }

    /// <summary>
    /// Knows one package: the app, as its AndroidManifest.xml (beside the app's files) says.
    /// </summary>
    public class PackageManager
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // Reads AndroidManifest.xml from the app's folder on every call and knows only that
            // one package; Android asks the installed packages instead.
            var manifest = XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            if ((string)manifest.Attribute("package") != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                VersionCode = (int?)manifest.Attribute(AndroidNs + "versionCode") ?? 0,
                VersionName = (string)manifest.Attribute(AndroidNs + "versionName"),
            };
        }

        public static string ManifestPackageName()
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            // Falls back to the name app when there is no manifest file, whereas Android always
            // has the package's own name.
            return File.Exists(path) ? (string)XDocument.Load(path).Root.Attribute("package") : "app";
        }

        public class NameNotFoundException : Java.Lang.Throwable
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(Color color)
        {
            DefaultColor = color;
        }

        public Color DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
    }

    public class TypedArray : Java.Lang.Object
    {
        private readonly int[] values;

        public TypedArray(int[] values)
        {
            this.values = values;
        }

        public int GetResourceId(int index, int defValue) => values[index] != 0 ? values[index] : defValue;

        public int GetColor(int index, int defValue) => values[index] != 0 ? values[index] : defValue;

        /// <summary>
        /// Does nothing here; Android returns the array to a pool for reuse.
        /// </summary>
        public void Recycle()
        {
        }
    }

    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }

    /// <summary>
    /// The app's resources: drawables are the PNG files of its Resources/drawable folder, found by
    /// the name that its Resource class gives the id.
    /// </summary>
    public class Resources
    {
        public static Resources System { get; } = new Resources();

        /// <summary>
        /// The one display of the device, shared by every context; a host may set its density.
        /// </summary>
        public DisplayMetrics DisplayMetrics => Display;

        public static DisplayMetrics Display { get; } = new DisplayMetrics();

        public string GetResourceEntryName(int id)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var designer = assembly.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
                var field = designer == null ? null : assembly.GetType(designer.FullName + "+Drawable")?.GetFields()
                    .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id);
                if (field != null)
                    return field.Name;
            }
            // Looks only among the Drawable ids of the app's Resource classes, so any other
            // resource id throws here, whereas Android names entries of every type.
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public Bitmap GetBitmap(string name)
        {
            var path = global::System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", name + ".png");
            if (!File.Exists(path))
                throw new NotFoundException(name);
            return Bitmap.FromPng(File.ReadAllBytes(path));
        }

        public Drawable GetDrawable(int id)
        {
            return new BitmapDrawable(this, GetBitmap(GetResourceEntryName(id)));
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string name) : base(name)
            {
            }
        }

        /// <summary>
        /// The app's theme: the attributes the renderers ask for, with plain values.
        /// </summary>
        public class Theme
        {
            public Dictionary<int, int> Attributes { get; } = new Dictionary<int, int>
            {
                [global::Android.Resource.Attribute.SelectableItemBackground] = global::Android.Resource.Drawable.ListSelectorBackground,
                [global::Android.Resource.Attribute.ColorControlHighlight] = new Color(0, 0, 0, 51).ToArgb(),
            };

            public TypedArray ObtainStyledAttributes(int[] attrs)
            {
                return new TypedArray(attrs.Select(a => Attributes.TryGetValue(a, out var v) ? v : 0).ToArray());
            }
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public virtual Resources Resources { get; } = new Resources();
        public virtual Resources.Theme Theme { get; } = new Resources.Theme();
        public AssetManager Assets { get; } = new AssetManager();
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName { get; } = PackageManager.ManifestPackageName();
        public virtual Context ApplicationContext => this;
    }

    public class Intent : Java.Lang.Object
    {
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, long value) { extras[name] = value; return this; }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public long GetLongExtra(string name, long defaultValue) => extras.TryGetValue(name, out var v) && v is long l ? l : defaultValue;
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Android.Content.Context
    {
    }

    public class Window
    {
        public Window(Android.Content.Context context)
        {
            DecorView = new FrameLayout(context) { Id = Android.Resource.Id.Content };
        }

        public SoftInput SoftInputMode { get; private set; }

        /// <summary>
        /// The pixels at the bottom of the window that the soft keyboard covers.
        /// </summary>
        public int KeyboardHeight { get; set; }

        public FrameLayout DecorView { get; }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }
    }

    /// <summary>
    /// An activity as the host runs it: Launch creates it with its intent, then the host calls
    /// the steps Android would (resume, back, results).
    /// </summary>
    public class Activity : Android.Content.Context
    {
        private static readonly Application CurrentApplication = new Application();

        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; set; } = new Intent();
        public Window Window { get; }
        public Application Application => CurrentApplication;
        public override Android.Content.Context ApplicationContext => CurrentApplication;
        public bool IsFinishing { get; private set; }

        public static T Launch<T>(Intent intent = null) where T : Activity, new()
        {
            // Runs only OnCreate; Android goes on to OnStart and OnResume, so a host must call
            // Resume itself.
            var activity = new T { Intent = intent ?? new Intent() };
            activity.OnCreate(null);
            return activity;
        }

        public void Resume() => OnResume();
        public void DeliverActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        public void SetContentView(View view) => Window.DecorView.AddView(view);
        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        /// <summary>
        /// OnDestroy runs at once inside Finish; Android destroys the activity later, after pausing
        /// and stopping it.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            OnDestroy();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Android
{
    /// <summary>
    /// Android's own resource ids, with stand-in values.
    /// </summary>
    public static class Resource
    {
        public static class Attribute
        {
            public const int StateEnabled = 16842910;
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
            public const int StateSelected = 16842913;
            public const int SelectableItemBackground = 16843534;
            public const int ColorControlHighlight = 16843820;
        }

        public static class Color
        {
            public const int Transparent = 17170445;
        }

        public static class Drawable
        {
            public const int ListSelectorBackground = 17301602;
        }

        public static class Id
        {
            public const int Content = 16908290;
        }
    }
}
