using System.Linq;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BRINENOR.App.Droid.CustomRenderer
{
    /// <summary>
    /// Turns the touches on a renderer's view into its element's pan gestures: a press starts a
    /// pan, each move reports the distance from the press in Forms units, a release completes it.
    /// </summary>
    public class GestureManager
    {
        private readonly IVisualElementRenderer renderer;
        private int gestureId;
        private bool isPanning;
        private float startX;
        private float startY;

        public GestureManager(IVisualElementRenderer renderer)
        {
            this.renderer = renderer;
        }

        /// <summary>
        /// True when the element has a pan gesture, which then takes the touch.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            var view = renderer.Element as Xamarin.Forms.View;
            var pans = view?.GestureRecognizers.OfType<IPanGestureController>().ToList();
            if (pans == null || pans.Count == 0)
                return false;

            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    startX = e.GetX();
                    startY = e.GetY();
                    isPanning = true;
                    gestureId++;
                    pans.ForEach(p => p.SendPanStarted(view, gestureId));
                    break;
                case MotionEventActions.Move when isPanning:
                    var context = renderer.View.Context;
                    var totalX = context.FromPixels(e.GetX() - startX);
                    var totalY = context.FromPixels(e.GetY() - startY);
                    pans.ForEach(p => p.SendPan(view, totalX, totalY, gestureId));
                    break;
                case MotionEventActions.Up when isPanning:
                    isPanning = false;
                    pans.ForEach(p => p.SendPanCompleted(view, gestureId));
                    break;
                case MotionEventActions.Cancel when isPanning:
                    isPanning = false;
                    pans.ForEach(p => p.SendPanCanceled(view, gestureId));
                    break;
            }
            return true;
        }
    }
}
