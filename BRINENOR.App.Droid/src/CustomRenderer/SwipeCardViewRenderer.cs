/*
 * Renders a SwipeCardView by handing each touch the native view receives to a GestureManager
 * created with this renderer, and its result tells Android whether the touch was consumed.
 */
using Android.Content;
using Android.Views;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using Xamarin.Forms.Platform.Android;
using FormsContentView = Xamarin.Forms.ContentView;

[assembly: Xamarin.Forms.ExportRenderer(typeof(SwipeCardView), typeof(SwipeCardViewRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    public class SwipeCardViewRenderer : VisualElementRenderer<FormsContentView>
    {
        private readonly GestureManager gestureManager;
        public SwipeCardViewRenderer(Context context) : base(context)
        {
            gestureManager = new GestureManager(this);
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Returning false for a Down stops Android from sending the rest of that gesture to
            // this view.
            return gestureManager.OnTouchEvent(e);
        }
    }
}
