/*
 * Registers a renderer for every Xamarin.Forms AbsoluteLayout on Android that hands each touch
 * event to a GestureManager built around the renderer itself. A separate listener class turns a
 * detected long press into a callback.
 */
using Android.Content;
using Android.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AbsoluteLayout), typeof(BRINENOR.App.Droid.CustomRenderer.CustomAbsoluteLayoutRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    public class LongPressGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private readonly Action<MotionEvent> onLongPress;

        public LongPressGestureListener(Action<MotionEvent> onLongPress)
        {
            this.onLongPress = onLongPress;
        }

        public override void OnLongPress(MotionEvent e)
        {
            // The action is overwritten to Down before the callback runs, so the handler receives
            // the event as a press start rather than with the action the detector reported.
            e.Action = MotionEventActions.Down;
            onLongPress?.Invoke(e);
        }
    }

    public class CustomAbsoluteLayoutRenderer : VisualElementRenderer<AbsoluteLayout>
    {
        private readonly GestureManager gestureManager;

        public CustomAbsoluteLayoutRenderer(Context context) : base(context)
        {
            gestureManager = new GestureManager(this);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // GestureManager's result alone decides whether the touch is consumed; the base
            // OnTouchEvent is never called.
            return gestureManager.OnTouchEvent(e);
        }
    }
}
