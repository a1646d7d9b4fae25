/*
 * Passes touches on a DragAndDropLayout to its OnTouch method as Pressed, Moved, Released or
 * Canceled, with positions in device-independent units. Every touch goes to a GestureDetector
 * whose LongPressGestureListener is given HandleTouch as its callback. Once HandleTouch sees a
 * Down it sets isDraggingPossible, and from then on DispatchTouchEvent also runs every event
 * through HandleTouch until an Up or Cancel clears the flag. The detector and listener are created
 * when an element is attached and released when it is detached or the renderer is disposed.
 */
using Android.Content;
using Android.Views;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using Xamarin.Forms.Platform.Android;
using FormsRelativeLayout = Xamarin.Forms.RelativeLayout;
using AView = Android.Views.View;
using AGesture = Android.Views.GestureDetector;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DragAndDropLayout), typeof(DragAndDropLayoutRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    public class DragAndDropLayoutRenderer : VisualElementRenderer<FormsRelativeLayout>
    {
        private LongPressGestureListener longPressGestureListener;
        private AGesture gestureDetector;
        /// <summary>
        /// Set by a Down and cleared by an Up or Cancel; while set, every dispatched event is
        /// turned into a layout touch.
        /// </summary>
        private bool isDraggingPossible;
        /// <summary>
        /// Makes Dispose run its cleanup only once.
        /// </summary>
        private bool isDisposed;

        public DragAndDropLayoutRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The base dispatch result is returned, so child views still receive the events the layout
        /// reports.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (isDraggingPossible)
            {
                HandleTouch(e);
            }

            // The detector needs the whole event stream to recognise a long press, so it gets
            // every event whether or not dragging is active.
            gestureDetector.OnTouchEvent(e);
            return base.DispatchTouchEvent(e);
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<FormsRelativeLayout> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                longPressGestureListener = new LongPressGestureListener(HandleTouch);
                gestureDetector = new AGesture(longPressGestureListener);
            }
            else
            {
                longPressGestureListener = null;
                gestureDetector?.Dispose();
                gestureDetector = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here and do nothing.
            if (isDisposed)
                return;

            isDisposed = true;
            // Managed references are released only on an explicit dispose, not when finalizing.
            if (disposing)
            {
                longPressGestureListener = null;
                gestureDetector?.Dispose();
                gestureDetector = null;
            }

            base.Dispose(disposing);
        }

        private void HandleTouch(MotionEvent e)
        {
            var layout = Element as DragAndDropLayout;

            // ActionMasked strips the pointer index bits, so events from a second finger still
            // match these cases; other actions are ignored.
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    isDraggingPossible = true;
                    layout?.OnTouch(TouchAction.Pressed, GetTouchPosition(e));
                    break;

                case MotionEventActions.Move:
                    layout?.OnTouch(TouchAction.Moved, GetTouchPosition(e));
                    break;

                case MotionEventActions.Up:
                    isDraggingPossible = false;
                    layout?.OnTouch(TouchAction.Released, GetTouchPosition(e));
                    break;

                case MotionEventActions.Cancel:
                    isDraggingPossible = false;
                    layout?.OnTouch(TouchAction.Canceled, GetTouchPosition(e));
                    break;
            }
        }

        private Xamarin.Forms.Point GetTouchPosition(MotionEvent motionEvent)
        {
            // GetX and GetY are in pixels relative to this view; at density 2 a touch at 300 px
            // becomes 150.
            var x = Context.FromPixels(motionEvent.GetX());
            var y = Context.FromPixels(motionEvent.GetY());
            return new Xamarin.Forms.Point(x, y);
        }
    }
}
