/*
 * Lets a CustomScrollView switch scrolling on and off on Android. The renderer copies the
 * element's IsScrollEnabled into a local flag when the element is attached and again whenever that
 * property changes. The touch overrides read the flag: while it is false, touches are neither
 * intercepted from children nor fed to the scroll handling in OnTouchEvent.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using BRINENOR.App.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomScrollView), typeof(BRINENOR.App.Droid.CustomRenderer.CustomScrollViewRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Preserve(AllMembers = true)]
    public class CustomScrollViewRenderer : ScrollViewRenderer
    {
        /// <summary>
        /// Starts true, so the view scrolls until an element says otherwise; only UpdateScrollable
        /// changes it.
        /// </summary>
        private bool isScrollEnabled = true;
        public CustomScrollViewRenderer(Context context) : base(context) { }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (isScrollEnabled)
            {
                // Feeds the touch to the scroll handling before normal dispatch; the result is
                // ignored and the base dispatch still runs.
                OnTouchEvent(e);
            }
            return base.DispatchTouchEvent(e);
        }
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (!isScrollEnabled)
            {
                // Returning false leaves every touch with the children, so a drag cannot start a
                // scroll.
                return false;
            }
            return base.OnInterceptTouchEvent(ev);
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            // Unhooking the old element stops a replaced element from still driving this
            // renderer's flag.
            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;

            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += OnElementPropertyChanged;
                // Reads the current value at once, since the handler only reacts to later changes.
                UpdateScrollable();
            }
        }

        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CustomScrollView.IsScrollEnabledProperty.PropertyName)
            {
                UpdateScrollable();
            }
        }

        private void UpdateScrollable()
        {
            // Elements that are not CustomScrollView leave the flag unchanged.
            if (Element is CustomScrollView scrollView)
            {
                isScrollEnabled = scrollView.IsScrollEnabled;
            }
        }
    }
}
