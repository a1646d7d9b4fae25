/*
 * Draws a rounded outline over a CustomFrame after the standard frame has painted. Each Draw pass
 * strokes a rounded rectangle the size of the canvas, using the element's CornerRadius and
 * OutlineColor with a fixed stroke width. The constant defaults stand in for the corner radius and
 * colour while no element is attached.
 */
using Android.Content;
using Android.Graphics;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AColor = Android.Graphics.Color;
using CustomFrame = BRINENOR.App.Controls.CustomFrame;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(CustomFrameRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CustomFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        /// <summary>
        /// Used as the corner radius, in device-independent units, when Element is null.
        /// </summary>
        private const int DefaultCornerRadius = 0;
        /// <summary>
        /// Stroke width in device-independent units; it is converted to pixels each time the
        /// outline is drawn.
        /// </summary>
        private const float DefaultStrokeWidth = 2;
        private static readonly AColor DefaultOutlineColor = Android.Graphics.Color.Black;
        public CustomFrameRenderer(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
            // The base frame draws first, so the outline is painted on top of it.
            base.Draw(canvas);
            DrawOutline(canvas, canvas.Width, canvas.Height);
        }

        private void DrawOutline(Canvas canvas, int width, int height)
        {
            // The using blocks dispose the Java-backed wrappers at the end of every draw pass.
            using (Paint paint = new Paint
            {
                AntiAlias = true
            })
            using (Path path = new Path())
            using (Android.Graphics.Path.Direction direction = Android.Graphics.Path.Direction.Cw)
            using (Paint.Style style = Paint.Style.Stroke)
            using (RectF rect = new RectF(0, 0, canvas.Width, canvas.Height))
            {
                var cornerRadius = Element != null ? Element.CornerRadius : DefaultCornerRadius;
                var radius = ContextExtensions.ToPixels(Context, cornerRadius);
                path.AddRoundRect(rect,     //Bounds of which the shape should be drawn.rect,       
                                  radius,   //Corner radius over the x-axis , defining extent of round corner 
                                  radius,   //Corner radius over the y - axis, defining extent of round corner
                                  direction); //Direction in which the shape should be drawn
                // The 2 dp width becomes 6 px at density 3.
                paint.StrokeWidth = ContextExtensions.ToPixels(Context, DefaultStrokeWidth);
                paint.SetStyle(style);
                // Without an element the outline falls back to black.
                var color = Element != null ? Element.OutlineColor.ToAndroid() : DefaultOutlineColor;
                paint.Color = color;
                canvas.DrawPath(path, paint);
            }
        }
    }
}
