// Stand-in for Xamarin.Forms.Platform.Android (Forms.Init, the activity, the renderers): Xamarin.Forms
// itself is the real package; this gives it its platform services, registers the ExportRenderer,
// ExportEffect and Dependency attributes through its own Registrar, creates an element's renderer
// through that registrar, and passes on property changes, attached effects, draws and touches.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        private static bool registered;

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (registered)
                return;
            Device.PlatformServices = new AndroidPlatformServices();
            // The idiom is always Phone in this stub, whereas Xamarin.Forms on Android reports
            // Tablet on devices with a large smallest screen width.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();

            // The platform's own renderers first; the app's ExportRenderer lines then take over.
            Registrar.Registered.Register(typeof(VisualElement), typeof(DefaultRenderer));
            Registrar.Registered.Register(typeof(BoxView), typeof(BoxRenderer));
            Registrar.Registered.Register(typeof(Label), typeof(LabelRenderer));
            Registrar.Registered.Register(typeof(Entry), typeof(EntryRenderer));
            Registrar.Registered.Register(typeof(Editor), typeof(EditorRenderer));
            Registrar.Registered.Register(typeof(Slider), typeof(SliderRenderer));
            Registrar.Registered.Register(typeof(ScrollView), typeof(ScrollViewRenderer));
            Registrar.Registered.Register(typeof(Button), typeof(Platform.Android.AppCompat.ButtonRenderer));
            Registrar.Registered.Register(typeof(Picker), typeof(Platform.Android.AppCompat.PickerRenderer));
            Registrar.Registered.Register(typeof(Frame), typeof(Platform.Android.AppCompat.FrameRenderer));
            Registrar.Registered.Register(typeof(ViewCell), typeof(ViewCellRenderer));
            // Only ExportRenderer attributes are scanned here; the Init of Xamarin.Forms on
            // Android also hands the registrar further attribute types such as ExportCell and
            // ExportImageSourceHandler.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            registered = true;
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class AndroidPlatformServices : IPlatformServices
        {
            /// <summary>
            /// Always false here; Xamarin.Forms on Android reports true when called off the main
            /// thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The theme is fixed at Light, while Xamarin.Forms on Android reads the night mode of
            /// the current configuration.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            /// <summary>
            /// The action runs at once on the calling thread, whereas Xamarin.Forms on Android
            /// posts it to the main looper to run later on the UI thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new TimerTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            /// <summary>
            /// Always a zero size here, while Xamarin.Forms measures the element's native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
            }

            /// <summary>
            /// Throws in this stub; Xamarin.Forms returns the application's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            /// <summary>
            /// Only prints the address; Xamarin.Forms on Android starts an activity with a view
            /// intent for it.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("Open " + uri);
            public void QuitApplication() { }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // The callback runs on thread-pool threads, and the next tick does not wait for
                // it, unlike Xamarin.Forms on Android, which runs it on the UI thread.
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }
        }

        private class TimerTicker : Ticker
        {
            private Timer timer;

            /// <summary>
            /// Signals come from a thread-pool timer every 16 ms rather than, as in Xamarin.Forms
            /// on Android, from an animator on the UI thread.
            /// </summary>
            protected override void EnableTimer() => timer = new Timer(_ => SendSignals(), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        AView View { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public static class Platform
    {
        /// <summary>
        /// The renderer that the registrar holds for the element's type (or the nearest base type),
        /// made with the context and given the element.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context);
            renderer.SetElement(element);
            return renderer;
        }

        /// <summary>
        /// The view of a list's cell, made by the cell renderer that the registrar holds for it.
        /// </summary>
        public static AView CreateCell(Cell cell, AView convertView, AViewGroup parent, Context context)
        {
            return Registrar.Registered.GetHandlerForObject<CellRenderer>(cell).GetCell(cell, convertView, parent, context);
        }

        /// <summary>
        /// Lays the element out at the bounds (in Forms units) and its native view at the same
        /// bounds in pixels.
        /// </summary>
        public static void Arrange(IVisualElementRenderer renderer, Rectangle bounds)
        {
            renderer.Element.Layout(bounds);
            var context = renderer.View.Context;
            renderer.View.Layout((int)context.ToPixels(bounds.X), (int)context.ToPixels(bounds.Y), (int)context.ToPixels(bounds.Right), (int)context.ToPixels(bounds.Bottom));
        }

        /// <summary>
        /// Xamarin.Forms attaches the effect itself once it knows its views.
        /// </summary>
        internal static void RegisterEffect(Effect effect, AViewGroup container, AView control)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(container);
                platformEffect.SetControl(control);
            }
        }
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)Math.Round(dp * self.Resources.DisplayMetrics.Density);

        public static double FromPixels(this Context self, double pixels) => pixels / self.Resources.DisplayMetrics.Density;
    }

    public static class ColorExtensions
    {
        /// <summary>
        /// Color.Default has no value of its own; it becomes transparent.
        /// </summary>
        public static AColor ToAndroid(this Color self)
        {
            if (self.IsDefault)
                return AColor.Transparent;
            return new AColor((int)Math.Round(self.R * 255), (int)Math.Round(self.G * 255), (int)Math.Round(self.B * 255), (int)Math.Round(self.A * 255));
        }
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }

    /// <summary>
    /// A file image is a drawable of the app's resources, named by the file without its ending.
    /// </summary>
    public class FileImageSourceHandler
    {
        public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
        {
            var file = (imagesource as FileImageSource)?.File;
            if (string.IsNullOrEmpty(file))
                return Task.FromResult<Bitmap>(null);
            try
            {
                // Only the app's drawables are looked up; Xamarin.Forms also loads the image from
                // a file path when such a file exists.
                return Task.FromResult(context.Resources.GetBitmap(System.IO.Path.GetFileNameWithoutExtension(file)));
            }
            catch (global::Android.Content.Res.Resources.NotFoundException)
            {
                return Task.FromResult<Bitmap>(null);
            }
        }
    }

    public class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        protected virtual AView EffectControl => this;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= ElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
                Element.PropertyChanged += ElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
            if (Element != null)
                Element.EffectControlProvider = this;
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(oldElement, Element));
        }

        private void ElementPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            if (e.NewElement != null && e.NewElement.BackgroundColor != Color.Default)
                SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void IEffectControlProvider.RegisterEffect(Effect effect) => Platform.RegisterEffect(effect, this, EffectControl);
    }

    /// <summary>
    /// The renderer of pages and layouts that have none of their own.
    /// </summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected override AView EffectControl => Control;

        protected virtual TNativeView CreateNativeControl() => default;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }

        /// <summary>
        /// Makes the native control on the first element, as each platform renderer does.
        /// </summary>
        protected void EnsureNativeControl()
        {
            if (Element != null && Control == null)
                SetNativeControl(CreateNativeControl());
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                SetBackgroundColor(e.NewElement.Color.ToAndroid());
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            EnsureNativeControl();
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Label.TextProperty.PropertyName)
                Control.Text = Element.Text;
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The text is copied once, and edits in the EditText never reach Entry.Text, unlike
        /// Xamarin.Forms, which keeps the two in step.
        /// </summary>
        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context) { Text = Element.Text };

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            EnsureNativeControl();
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context) { Text = Element.Text };

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            EnsureNativeControl();
        }
    }

    public class SliderRenderer : ViewRenderer<Slider, global::Android.Widget.SeekBar>
    {
        public SliderRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.SeekBar CreateNativeControl() => new global::Android.Widget.SeekBar(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            EnsureNativeControl();
        }
    }

    public class ScrollViewRenderer : global::Android.Widget.ScrollView, IVisualElementRenderer
    {
        public ScrollViewRenderer(Context context) : base(context)
        {
        }

        public VisualElement Element { get; private set; }
        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            if (element is ScrollView scrollView && scrollView.Content != null)
                AddView(Platform.CreateRendererWithContext(scrollView.Content, Context).View);
            var args = new VisualElementChangedEventArgs(oldElement, element);
            OnElementChanged(args);
            ElementChanged?.Invoke(this, args);
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public abstract class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell item, AView convertView, AViewGroup parent, Context context)
        {
            item.PropertyChanged += (sender, e) => OnCellPropertyChanged(sender, e);
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context) => new AViewGroup(context);

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
        /// <summary>
        /// The cell's view, in a container that the list reuses.
        /// </summary>
        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context)
        {
            var container = convertView as AViewGroup ?? new AViewGroup(context);
            if (item is ViewCell viewCell && viewCell.View != null && container.ChildCount == 0)
                container.AddView(Platform.CreateRendererWithContext(viewCell.View, context).View);
            return container;
        }
    }

    public class ListViewRenderer : VisualElementRenderer<ListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Marks the cell that the list shows as selected.
    /// </summary>
    public class ListViewAdapter
    {
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.CreateAttached("IsSelected", typeof(bool), typeof(Cell), false);
    }

    /// <summary>
    /// The activity that hosts Xamarin.Forms: its content is the main page's renderer.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// The class derives from Activity rather than AppCompatActivity, and these resource ids
        /// are only stored.
        /// </summary>
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(new global::Android.Widget.FrameLayout(this));
        }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            Xamarin.Forms.Application.Current = application;
            var content = (AViewGroup)Window.DecorView.GetChildAt(0);
            if (application.MainPage != null)
                content.AddView(Platform.CreateRendererWithContext(application.MainPage, this).View);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class ViewRenderer<TView, TControl> : Xamarin.Forms.Platform.Android.ViewRenderer<TView, TControl> where TView : View where TControl : AView
    {
        public ViewRenderer(Context context) : base(context)
        {
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            EnsureNativeControl();
            if (e.NewElement == null)
                return;
            Control.Text = e.NewElement.Text;
            var image = new FileImageSourceHandler().LoadImageAsync(e.NewElement.ImageSource, Context).Result;
            if (image != null)
            {
                var drawable = new global::Android.Graphics.Drawables.BitmapDrawable(image);
                drawable.SetBounds(0, 0, image.Width, image.Height);
                Control.SetCompoundDrawables(drawable, null, null, null);
            }
            UpdateBackgroundColor();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
                UpdateBackgroundColor();
        }

        protected virtual void UpdateBackgroundColor()
        {
            Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context) { Text = Element.SelectedItem?.ToString() };

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            EnsureNativeControl();
        }
    }

    /// <summary>
    /// No corners, border or shadow are drawn for the frame here, unlike the FrameRenderer of
    /// Xamarin.Forms.
    /// </summary>
    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(Context context) : base(context)
        {
        }
    }
}
