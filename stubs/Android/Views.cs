// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Webkit, Android.Media and
// Android.Support.V4: views keep what is set on them, lay out, draw onto the stand-in Canvas and
// pass touches on the way Android does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
    }

    public class AllCapsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
    }
}

namespace Android.Animation
{
    public class StateListAnimator : Java.Lang.Object
    {
    }
}

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
        AdjustNothing = 0x30,
    }

    public enum LayerType
    {
        Software = 1,
    }

    public enum MeasureSpecMode
    {
        Exactly = 0x40000000,
    }

    public class MotionEvent : Java.Lang.Object
    {
        private MotionEvent()
        {
        }

        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked => Action;
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        /// <summary>
        /// GetX and GetY give the raw screen position here, while Android's are relative to the
        /// view receiving the event.
        /// </summary>
        public float GetX() => RawX;
        public float GetY() => RawY;

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, RawX = x, RawY = y };
        }

        public static MotionEvent Obtain(MotionEvent other)
        {
            return Obtain(other.DownTime, other.EventTime, other.Action, other.RawX, other.RawY, 0);
        }

        public override string ToString() => $"{Action} at ({RawX},{RawY}) t={EventTime}";
    }

    public interface ISurfaceHolder
    {
        void SetFixedSize(int width, int height);
    }

    public class ViewTreeObserver
    {
        public event EventHandler GlobalLayout;

        public void DispatchOnGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }

    public class View : Java.Lang.Object
    {
        private IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool Selected { get; set; }
        public bool Clickable { get; set; }
        public bool Enabled { get; set; } = true;
        public bool HasFocus { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Drawable Background { get; private set; }
        public LayerType LayerType { get; private set; }
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(-1, -1);
        public ViewTreeObserver ViewTreeObserver => RootView is View root && root != this ? root.ViewTreeObserver : observer;
        private readonly ViewTreeObserver observer = new ViewTreeObserver();
        public View RootView => Parent == null ? this : Parent.RootView;

        public ICollection<int> DrawableState
        {
            get
            {
                var states = new List<int>();
                if (Enabled) states.Add(Android.Resource.Attribute.StateEnabled);
                if (Selected) states.Add(Android.Resource.Attribute.StateSelected);
                if (HasFocus) states.Add(Android.Resource.Attribute.StateFocused);
                return states;
            }
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetBackground(Drawable background) => Background = background;
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resId)
        {
            // Any other resource becomes a ResourceDrawable holding only the id, which Draw does
            // not paint; Android loads the actual drawable.
            Background = resId == Android.Resource.Color.Transparent ? new ColorDrawable(Color.Transparent) : new ResourceDrawable(resId);
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Queues nothing, nor does RequestLayout below; on Android both schedule work, while here
        /// Draw and Layout run only when called.
        /// </summary>
        public void Invalidate()
        {
        }

        public void RequestLayout()
        {
        }

        /// <summary>
        /// Ignored: Draw below always paints, unlike Android, where a view that will not draw skips
        /// its own drawing.
        /// </summary>
        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public void SetLayerType(LayerType type, Paint paint) => LayerType = type;
        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;

        public bool RequestFocus()
        {
            SetFocus(true);
            return true;
        }

        public void ClearFocus() => SetFocus(false);

        private void SetFocus(bool hasFocus)
        {
            if (HasFocus == hasFocus)
                return;
            HasFocus = hasFocus;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public void Layout(int left, int top, int right, int bottom)
        {
            var changed = left != Left || top != Top || right - left != Width || bottom - top != Height;
            Left = left;
            Top = top;
            Width = right - left;
            Height = bottom - top;
            OnLayout(changed, left, top, right, bottom);
            if (Parent == null)
                ViewTreeObserver.DispatchOnGlobalLayout();
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Always starts at 0,0; Android offsets the rect by the view's scroll, so
        /// ScrollView.ScrollY leaves it unchanged here.
        /// </summary>
        public void GetDrawingRect(Rect outRect) => outRect.Set(0, 0, Width, Height);

        /// <summary>
        /// The window less the part that the soft keyboard covers.
        /// </summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            var keyboard = (Context as Android.App.Activity)?.Window.KeyboardHeight ?? 0;
            outRect.Set(0, 0, RootView.Width, RootView.Height - keyboard);
        }

        public virtual void Draw(Canvas canvas)
        {
            if (Background is ColorDrawable color)
                canvas.DrawColor(color.Color);
            DispatchDraw(canvas);
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && Enabled && touchListener.OnTouch(this, e))
                return true;
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Only reports Clickable: no click is performed and no pressed state is set, as Android's
        /// does on the up event.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => Clickable;

        public View FindViewById(int id)
        {
            if (Id == id)
                return this;
            return (this as ViewGroup)?.Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
        }

        private class ResourceDrawable : Drawable
        {
            public ResourceDrawable(int id)
            {
                Id = id;
            }

            public int Id { get; }

            public override string ToString() => $"Resource {Id}";
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public IReadOnlyList<View> Children => children;
        public int ChildCount => children.Count;
        /// <summary>
        /// A negative index throws here, where Android gives null.
        /// </summary>
        public View GetChildAt(int index) => index < children.Count ? children[index] : null;

        public void AddView(View child)
        {
            // Moves a child that already has a parent, where Android throws IllegalStateException
            // instead.
            child.Parent?.RemoveView(child);
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            children.Remove(child);
            child.Parent = null;
        }

        /// <summary>
        /// Every child fills this view, as a renderer's native control does.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            foreach (var child in children)
            {
                var height = child.LayoutParameters.Height >= 0 ? child.LayoutParameters.Height : bottom - top;
                child.Layout(0, 0, right - left, height);
            }
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in children)
                child.Draw(canvas);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// A view group that intercepts keeps the touch; else the children see it, the top one
        /// first, and the group itself only when none consumed it.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (OnInterceptTouchEvent(e))
                return OnTouchEvent(e);
            // Every child is offered each event whatever its bounds; Android offers a down only to
            // children under the touch and sends the rest of the gesture to the one that took it.
            for (var i = children.Count - 1; i >= 0; i--)
            {
                if (children[i].DispatchTouchEvent(e))
                    return true;
            }
            return base.DispatchTouchEvent(e);
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    /// <summary>
    /// Detects a long press: a finger held down for LongPressTimeout, read from the events' times.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        public const int LongPressTimeout = 500;
        private readonly IOnGestureListener listener;
        private MotionEvent down;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            // A long press fires only once a later event arrives 500 ms or more after the down,
            // even if that event is an up; Android fires it from a timer and cancels it when the
            // finger moves past the touch slop.
            if (down != null && e.EventTime - down.EventTime >= LongPressTimeout)
            {
                var pressed = MotionEvent.Obtain(down);
                down = null;
                listener.OnLongPress(pressed);
            }

            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    down = MotionEvent.Obtain(e);
                    return listener.OnDown(e);
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    down = null;
                    break;
            }
            return false;
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            void OnLongPress(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual void OnLongPress(MotionEvent e)
            {
            }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class TextView : View
    {
        private readonly Drawable[] compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public Android.Animation.StateListAnimator StateListAnimator { get; set; }
        public Typeface Typeface { get; set; } = Typeface.Default;
        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;
        public float TextSize { get; private set; }
        public Color CurrentTextColor { get; private set; }
        public bool IncludeFontPadding { get; private set; } = true;
        public int CompoundDrawablePadding { get; set; }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            // Every unit but Px is scaled by Density alone, so Sp ignores the font scale and Pt,
            // In and Mm act as Dp, unlike Android. E.g. 14 at density 2 gives 28.
            TextSize = unit == ComplexUnitType.Px ? size : size * Resources.DisplayMetrics.Density;
        }

        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetIncludeFontPadding(bool includePadding) => IncludeFontPadding = includePadding;
        public Drawable[] GetCompoundDrawables() => (Drawable[])compoundDrawables.Clone();

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables[0] = left;
            compoundDrawables[1] = top;
            compoundDrawables[2] = right;
            compoundDrawables[3] = bottom;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
            // The system's button padding.
            SetPadding(32, 28, 32, 28);
            TransformationMethod = new Android.Text.Method.AllCapsTransformationMethod();
            StateListAnimator = new Android.Animation.StateListAnimator();
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        /// <summary>
        /// Ignored here, as is SetScaleType; Android uses both to size and scale the image.
        /// </summary>
        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }

        public class ScaleType : Java.Lang.Object
        {
            private ScaleType()
            {
            }

            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
        }
    }

    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public bool SplitTrack { get; set; } = true;
        public Drawable ProgressDrawable { get; set; } = new Drawable();
        public Drawable Thumb { get; private set; }

        public void SetThumb(Drawable thumb) => Thumb = thumb;
    }

    public class ScrollView : FrameLayout
    {
        private float? lastY;

        public ScrollView(Context context) : base(context)
        {
        }

        public int ScrollY { get; private set; }

        /// <summary>
        /// A moving finger is a scroll: the scroll view takes the touch from its children.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev) => ev.ActionMasked == MotionEventActions.Move;

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    lastY = e.GetY();
                    break;
                case MotionEventActions.Move:
                    // A Down reaches here only when no child consumed it; otherwise the first Move
                    // just records lastY. ScrollY has no upper limit from the content height,
                    // unlike Android. E.g. lastY 300 and finger at 250: ScrollY grows by 50.
                    if (lastY.HasValue)
                        ScrollY = Math.Max(0, ScrollY + (int)(lastY.Value - e.GetY()));
                    lastY = e.GetY();
                    break;
                default:
                    lastY = null;
                    break;
            }
            return true;
        }
    }

    /// <summary>
    /// Plays a video file: preparing it reads the video's size from the file (an MP4's track
    /// header) and hands it to whoever listens to Prepared.
    /// </summary>
    public class VideoView : View
    {
        public VideoView(Context context, IAttributeSet attrs, int defStyle) : base(context)
        {
        }

        public ISurfaceHolder Holder { get; } = new SurfaceHolder();

        public event EventHandler Prepared;

        public void SetVideoPath(string path)
        {
            // Prepares synchronously, so a missing file or one with no video track throws out of
            // SetVideoPath; Android prepares in the background and reports failure to its error
            // listener.
            var player = new Android.Media.MediaPlayer();
            player.SetDataSource(path);
            player.Prepare();
            Prepared?.Invoke(player, EventArgs.Empty);
        }

        public void Start()
        {
        }

        public class SurfaceHolder : ISurfaceHolder
        {
            public int FixedWidth { get; private set; }
            public int FixedHeight { get; private set; }

            public void SetFixedSize(int width, int height)
            {
                FixedWidth = width;
                FixedHeight = height;
            }
        }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private string path;

        public int VideoWidth { get; private set; }
        public int VideoHeight { get; private set; }

        public void SetDataSource(string path) => this.path = path;

        /// <summary>
        /// Reads the size of the first video track: the width and height at the end of its
        /// 'tkhd' box, 16.16 fixed point.
        /// </summary>
        public void Prepare()
        {
            var data = File.ReadAllBytes(path);
            for (var i = 4; i + 4 <= data.Length; i++)
            {
                if (data[i] != 't' || data[i + 1] != 'k' || data[i + 2] != 'h' || data[i + 3] != 'd')
                    continue;
                var size = (data[i - 4] << 24) | (data[i - 3] << 16) | (data[i - 2] << 8) | data[i - 1];
                var end = i - 4 + size;
                int Read(int offset) => (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
                var width = Read(end - 8) >> 16;
                var height = Read(end - 4) >> 16;
                // Audio tracks store a zero size, so the search moves on to the next 'tkhd'. Only
                // MP4-style files are read, where Android's Prepare handles many formats.
                if (width > 0 && height > 0)
                {
                    VideoWidth = width;
                    VideoHeight = height;
                    return;
                }
            }
            throw new Java.Lang.RuntimeException("No video track in " + path);
        }
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute
    {
    }

    /// <summary>
    /// A web view whose page's script calls the objects the app adds, by name.
    /// </summary>
    public class WebView : Android.Views.ViewGroup
    {
        private readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) : base(context)
        {
        }

        public string Url { get; private set; }

        /// <summary>
        /// Only records the address; nothing is fetched or shown.
        /// </summary>
        public void LoadUrl(string url) => Url = url;

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => interfaces[interfaceName] = obj;

        /// <summary>
        /// What the page's script "window.{interfaceName}.{method}(argument)" does: only a method
        /// marked JavascriptInterface and exported under that name is reached.
        /// </summary>
        public bool CallFromPage(string interfaceName, string method, string argument)
        {
            if (!interfaces.TryGetValue(interfaceName, out var target))
                return false;
            var found = target.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<JavascriptInterfaceAttribute>() != null
                && m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == method);
            // Runs on the caller's thread, with the argument as the single parameter; Android
            // calls script interfaces on a background thread.
            found?.Invoke(target, new object[] { argument });
            return found != null;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}
