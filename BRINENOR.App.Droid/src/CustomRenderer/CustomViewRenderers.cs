/*
 * Holds two renderers. CircleViewRenderer replaces the box view's drawing with an anti-aliased
 * filled circle centred in the view, plus an optional border, and redraws when the fill colour,
 * border colour or border thickness changes. ExpandableEditorRenderer removes the editor's
 * background and font padding, applies only a configurable top padding and keeps the text colour
 * in sync. Like the entry renderer, it also switches the soft-input mode on focus.
 */
using BRINENOR.App.Droid.CustomRenderer;
using Android.Graphics;
using BRINENOR.App.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using System.ComponentModel;
using Android.App;
using System;
using Android.Content.Res;
using ColorStateList = Android.Content.Res.ColorStateList;

[assembly: ExportRenderer(typeof(CircleView), typeof(CircleViewRenderer))]
[assembly: ExportRenderer(typeof(ExpandableEditor), typeof(ExpandableEditorRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CircleViewRenderer : BoxRenderer
    {
        public CircleViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            // Clipping with a path is not supported by hardware acceleration on old
            // Android versions, therefore the layer type is changed to software.

            if ((e.OldElement == null) && (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop))
            {
                SetLayerType(Android.Views.LayerType.Software, null);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CircleView.BorderColorProperty.PropertyName || e.PropertyName == CircleView.BorderThicknessProperty.PropertyName || e.PropertyName == CircleView.FillColorProperty.PropertyName)
            {
                // Draw reads these properties each time, so invalidating is enough to apply a
                // change.
                Invalidate();
            }
        }

        /// <summary>
        /// The base Draw is not called, so only the circle and border appear. Any exception, such
        /// as the element not being a CircleView, silently ends the drawing.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            try
            {
                var circleView = Element as CircleView;
                // Circle radius
                var radius = (float)Math.Min(Width, Height) / 2;

                // Let's try to draw border with defined thickness
                var borderThickness = circleView.BorderThickness;
                float strokeWidth = 0;

                if (borderThickness > 0)
                {
                    float density = Context.Resources.DisplayMetrics.Density;
                    // Converts the thickness from dp and rounds it up with an extra half pixel:
                    // thickness 1 at density 2 gives ceil(2.5) = 3 pixels.
                    strokeWidth = (float)Math.Ceiling(borderThickness*density + 0.5f);
                }

                // Reduce the radius of circle because of half of the border line drawn outside
                // the circle
                radius -= strokeWidth / 2;

                // We have 2 different paths - one for the stroke with border color and another for fill color
                // filled 
                var fillPath = new Path();
                // In a 100 by 60 view with a 3 pixel stroke, the radius is 30 - 1.5 = 28.5 around
                // (50, 30), so the stroke's outer half ends at the view's edge.
                fillPath.AddCircle(Width / 2f, Height / 2f, radius, Path.Direction.Ccw);
                // Save and Restore confine the clip to the fill, so it does not limit the stroke
                // drawn afterwards.
                canvas.Save();
                canvas.ClipPath(fillPath);

                var fillPaint = new Paint();
                fillPaint.AntiAlias = true;
                fillPaint.SetStyle(Paint.Style.Fill);
                fillPaint.Color = circleView.FillColor.ToAndroid();
                canvas.DrawPath(fillPath, fillPaint);
                fillPaint.Dispose();
                fillPath.Dispose();

                canvas.Restore();

                // Stroke
                fillPath = new Path();
                // The path is rebuilt with the same centre and radius because the first one was
                // disposed.
                fillPath.AddCircle(Width/2f, Height/2f, radius, Path.Direction.Ccw);
                if (strokeWidth > 0)
                {
                    fillPaint = new Paint();
                    fillPaint.AntiAlias = true;
                    fillPaint.StrokeWidth = strokeWidth;
                    fillPaint.SetStyle(Paint.Style.Stroke);
                    fillPaint.Color = circleView.BorderColor.ToAndroid();
                    canvas.DrawPath(fillPath, fillPaint);
                    fillPaint.Dispose();
                }

                fillPath.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}

namespace BRINENOR.App.Droid.CustomRenderer
{
    /// <summary>
    /// Renders ExpandableEditor; unlike the other renderers here, it carries no Preserve attribute.
    /// </summary>
    public class ExpandableEditorRenderer : EditorRenderer
    {
        private bool isDisposed;

        public ExpandableEditorRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null && Control != null)
            {
                Control.SetBackgroundResource(Android.Resource.Color.Transparent);

                // Don't include the font padding.
                Control.SetIncludeFontPadding(false);

                // Add a top padding if the clickable area is smaller than with other editors.
                int extraTopClickableArea = ((ExpandableEditor)e.NewElement).ExtraTopClickableArea;
                // ToPixels converts the dp value with the device density; it becomes the top
                // padding, and every other side is zero.
                extraTopClickableArea = (int)Context.ToPixels(extraTopClickableArea);
                Control.SetPadding(0, extraTopClickableArea, 0, 0);

                UpdateTextColor();

                // Unhooked first, so a renderer that gets a new element keeps one handler.
                Control.FocusChange -= OnFocusChanged;
                Control.FocusChange += OnFocusChanged;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Editor.TextColorProperty.PropertyName)
            {
                UpdateTextColor();
            }
        }

        private void UpdateTextColor()
        {
            if (Control != null && Element != null)
            {
                // Runs on attach and on every TextColor change.
                Control.SetTextColor(Element.TextColor.ToAndroid());
            }
        }

        private void OnFocusChanged(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            // Resizes the window for the keyboard while focused and sets no adjustment otherwise;
            // it does nothing when the context is not an Activity.
            var activity = Context as Android.App.Activity;

            if (activity != null)
            {
                if (e.HasFocus)
                {
                    activity.Window.SetSoftInputMode(Android.Views.SoftInput.AdjustResize);
                }
                else
                {
                    activity.Window.SetSoftInputMode(Android.Views.SoftInput.AdjustNothing);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against detaching the handler twice or calling the base Dispose twice.
            if (isDisposed == false)
            {
                isDisposed = true;

                if (disposing)
                {
                    if (Control != null)
                    {
                        Control.FocusChange -= OnFocusChanged;
                    }
                }

                base.Dispose(disposing);
            }
        }
    }
}
