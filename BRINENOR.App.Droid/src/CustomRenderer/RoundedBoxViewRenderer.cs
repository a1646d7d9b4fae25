/*
 * Draws a RoundedBoxView on Android as a filled rounded rectangle with a stroked border, instead
 * of the plain box drawing. When an element is attached, the view is told it draws itself and is
 * invalidated. Later changes to corner radius, border color, border width or color invalidate it
 * again, and each Draw reads those values fresh from the element. Uniform or default radii use one
 * rounded-rect call per paint, while a subset of rounded corners goes through a hand-built path.
 */
using Android.Content;
using Android.Graphics;
using BRINENOR.App.Controls;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(RoundedBoxView), typeof(BRINENOR.App.Droid.CustomRenderer.RoundedBoxViewRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    public class RoundedBoxViewRenderer : BoxRenderer
    {
        public RoundedBoxViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.BoxView> e)
        {
            base.OnElementChanged(e);
            // Don't draw our own background since we'll take care of that ourselves in Draw
            SetWillNotDraw(false);
            // Forces a first Draw with the newly attached element's values.
            Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == RoundedBoxView.CornerRadiusProperty.PropertyName || e.PropertyName == RoundedBoxView.BorderColorProperty.PropertyName
                || e.PropertyName == RoundedBoxView.BorderWidthProperty.PropertyName || e.PropertyName == Xamarin.Forms.BoxView.ColorProperty.PropertyName)
            {
                // Other property changes leave the current drawing in place, so any new property
                // that affects appearance must be added to this check.
                Invalidate();
            }
        }

        // Override the instance that is called on the normal drawing phase of the view
        public override void Draw(Canvas canvas)
        {
            var roundedBoxView = Element as RoundedBoxView;

            // Create a Rect that is sized as our control
            var rect = new Rect();
            GetDrawingRect(rect);

            // Converts the element's radius into native pixels using the ratio of drawn width to
            // element width; for example, 300 px wide over 100 units with radius 10 gives 30 px.
            var nativeCornerRadius = (float)(rect.Width() / roundedBoxView.Width * roundedBoxView.CornerRadius.Radius);
          
            using (Paint backgroundPaint = new Paint())
            {
                backgroundPaint.Color = Element.Color.ToAndroid();
                backgroundPaint.AntiAlias = true;
                using (Paint borderPaint = new Paint())
                {
                    borderPaint.Color = roundedBoxView.BorderColor.ToAndroid();
                    borderPaint.AntiAlias = true;
                    borderPaint.StrokeWidth = ConvertDpToPixel((float)roundedBoxView.BorderWidth);
                    borderPaint.SetStyle(Paint.Style.Stroke);
                    RectF rectf = new RectF(rect);
                    // A single radius applies to all four corners here, so the cheaper
                    // rounded-rect call is enough; otherwise only the flagged corners are rounded.
                    if(roundedBoxView.CornerRadius.IsUniform || roundedBoxView.CornerRadius.IsDefault)
                    {
                        canvas.DrawRoundRect(rectf, nativeCornerRadius, nativeCornerRadius, backgroundPaint);
                        // The border is drawn after the fill so the stroke sits on top of the
                        // background.
                        canvas.DrawRoundRect(rectf, nativeCornerRadius, nativeCornerRadius, borderPaint);
                    }                    
                    else
                    {
                        var path = ComposeRoundedRectPath(rectf, nativeCornerRadius, roundedBoxView.CornerRadius.Corners);
                        canvas.DrawPath(path, backgroundPaint);
                        canvas.DrawPath(path, borderPaint);
                    }
                }
            }
        }

        public Path ComposeRoundedRectPath(RectF rect, float radius, CornerRadius.Corner corners)
        {
            var path = new Path();
            // A corner without its flag gets radius 0, so its curve collapses to a point and the
            // corner stays square.
            var topLeftRadius = corners.HasFlag(CornerRadius.Corner.TopLeft) ? radius : 0;
            var topRightRadius = corners.HasFlag(CornerRadius.Corner.TopRight) ? radius : 0;
            var bottomRightRadius = corners.HasFlag(CornerRadius.Corner.BottomRight) ? radius : 0;
            var bottomLeftRadius = corners.HasFlag(CornerRadius.Corner.BottomLeft) ? radius : 0;

            // The path runs clockwise from just past the top-left corner, and each QuadTo uses the
            // rectangle's corner as its control point to bend into the next edge.
            path.MoveTo(rect.Left + topLeftRadius, rect.Top);     // Top                     
            path.LineTo(rect.Right - topRightRadius, rect.Top);

            path.QuadTo(rect.Right, rect.Top, rect.Right, rect.Top + topRightRadius);     // Right            
            path.LineTo(rect.Right, rect.Bottom - bottomRightRadius);

            path.QuadTo(rect.Right, rect.Bottom, rect.Right - bottomRightRadius, rect.Bottom);   // Bottom        
            path.LineTo(rect.Left + bottomLeftRadius, rect.Bottom);

            path.QuadTo(rect.Left, rect.Bottom, rect.Left, rect.Bottom - bottomLeftRadius);  // Left          
            path.LineTo(rect.Left, rect.Top + topLeftRadius);

            path.QuadTo(rect.Left, rect.Top, rect.Left + topLeftRadius, rect.Top);   // Add an arc from last drawn point to make the corner
            path.Close();

            return path;
        }

        private int ConvertDpToPixel(float dpValue)
        {
            // The cast truncates, so 2 dp at density 2.625 gives 5.25, which becomes 5 px.
            return (int)(dpValue * Resources.DisplayMetrics.Density);
        }
    }
}
