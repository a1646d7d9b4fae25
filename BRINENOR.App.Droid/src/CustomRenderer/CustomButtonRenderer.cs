/*
 * Renders the shared CustomButton on Android with a flat look and its own background. When the
 * element is attached, the text transformation, the press elevation animation and (unless
 * HasSystemPaddings is set) the native padding are removed, then the image margin is applied. The
 * background is either the theme's selectable-item background, when no colour is set, or a rounded
 * drawable built from BackgroundColor and CornerRadius. That drawable is a ripple on Lollipop and
 * later and a pressed/focused state list on older versions. Changes to CornerRadius rebuild the
 * background, and changes to ImageMargin re-lay the compound images.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using BRINENOR.App.Droid.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AColor = Android.Graphics.Color;
using LP = Android.Widget.LinearLayout.LayoutParams;

[assembly: ExportRenderer(typeof(CustomButton), typeof(CustomButtonRenderer))]

namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CustomButtonRenderer : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        public CustomButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            // The base call creates Control, which every step below needs.
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // With no transformation method the text shows exactly as written rather than
                // being transformed, for example into capitals.
                Control.TransformationMethod = null;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
                {
                    // Removing the state list animator drops the elevation and shadow change when
                    // the button is pressed.
                    Control.StateListAnimator = null;
                }

                // The cast relies on the renderer being exported only for CustomButton.
                if (!((CustomButton)Element).HasSystemPaddings)
                {
                    Control.SetPadding(0, 0, 0, 0);
                }

                UpdateImageMargin();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // The corner radius is baked into the background drawable, so a radius change needs a
            // new background rather than just a redraw.
            if (e.PropertyName == Xamarin.Forms.Button.CornerRadiusProperty.PropertyName)
                UpdateBackgroundColor();
            else if(e.PropertyName == CustomButton.ImageMarginProperty.PropertyName)
            {
                UpdateImageMargin();
            }
        }

        /// <summary>
        /// Returns early while either side is detached, since the background needs both the
        /// element's values and the native view.
        /// </summary>
        protected override void UpdateBackgroundColor()
        {
            if (Element == null || Control == null)
                return;

            if (Element.BackgroundColor == Xamarin.Forms.Color.Default)
            {
                var attrs = new[]
                {
                    Android.Resource.Attribute.SelectableItemBackground
                };

                // Resolves the theme's selectable-item background; the 0 passed to GetResourceId
                // is what resId holds when the theme lacks the attribute.
                var ta = Context.Theme.ObtainStyledAttributes(attrs);
                var resId = ta.GetResourceId(0, 0);

                Control?.SetBackgroundResource(resId);
                // The typed array must be recycled after use so the framework can reuse it.
                ta.Recycle();
            }
            else
            {
                // CornerRadius is in device-independent units and is converted to pixels, so 4 on
                // a density-2 screen gives a radius of 8 px.
                var backgroundDrawable = CreateBackgroundDrawable(Element.BackgroundColor.ToAndroid(), ContextExtensions.ToPixels(Context, Element.CornerRadius));
                Control.SetBackground(backgroundDrawable);
            }
        }

        private Drawable CreateBackgroundDrawable(AColor color, float borderRadius)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // The ripple colour is derived from the fill with a factor of 0.4, the same factor
                // the older path uses for focus.
                var rippleColor = Android.Content.Res.ColorStateList.ValueOf(ColorUtil.LightenOrDarken((int)color, 0.4));

                // The first shape is the visible content and the second acts as the mask, so the
                // ripple stays inside the rounded corners.
                return new RippleDrawable(rippleColor,
                                          GetShapeDrawable(color, borderRadius),
                                          GetShapeDrawable(color, borderRadius));
            }
            else
            {
                var defaultDrawable = new StateListDrawable();

                // Pressed state
                defaultDrawable.SetExitFadeDuration(200);
                // The pressed shade uses factor 0.2, so pressed and focused states look different.
                var pressedColor = ColorUtil.LightenOrDarken((int)color, 0.2);
                defaultDrawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, GetShapeDrawable(pressedColor, borderRadius));

                // Focused state
                var focusedColor = ColorUtil.LightenOrDarken((int)color, 0.4);
                // A state list uses the first entry that matches, so pressed is checked before
                // focused, and the empty state set added last matches anything and serves as the
                // normal look.
                defaultDrawable.AddState(new int[] { Android.Resource.Attribute.StateFocused }, GetShapeDrawable(focusedColor, borderRadius));

                // Normal state
                defaultDrawable.AddState(new int[] { }, GetShapeDrawable(color, borderRadius));

                return defaultDrawable;
            }
        }

        private Drawable GetShapeDrawable(AColor color, float borderRadius)
        {
            // A round rect takes eight radii, an x/y pair for each of the four corners, so filling
            // them all gives equal circular corners.
            var radii = new float[8];
            System.Array.Fill(radii, borderRadius);

            // With a null inset the inner round rect is omitted, so the shape is a solid filled
            // rounded rectangle.
            var roundRect = new RoundRectShape(radii, null, radii);
            var shape = new ShapeDrawable(roundRect);

            shape.Paint.Color = color;

            return shape;
        }

        /// <summary>
        /// Resizes the compound images and padding from ImageMargin. With a 48 x 48 image and an 8
        /// dp top margin at density 2 (16 px), height is 32, ratio is 1 and width is 32, so
        /// SetBounds gets 16, 16, 32, 32 as left, top, right and bottom.
        /// </summary>
        private void UpdateImageMargin()
        {
            if (Control == null)
                return;

            var customButton = Element as CustomButton;
            if (customButton == null)
                return;

            // An all-zero margin skips the block entirely, so resetting the margin to zero leaves
            // the earlier bounds and padding as they were.
            if (customButton.ImageMargin != default(Thickness))
            {
                var imageMargin = customButton.ImageMargin;

                foreach (var drawable in Control.GetCompoundDrawables())
                {
                    // Images with no intrinsic height are skipped, which also keeps the ratio
                    // below from dividing by zero.
                    if (drawable != null && drawable.IntrinsicHeight > 0)
                    {
                        var bounds = drawable.Bounds;

                        var height = drawable.IntrinsicHeight - (int)ContextExtensions.ToPixels(Context, imageMargin.Top);
                        // The cast to double avoids integer division, which would make the ratio
                        // of a 30 x 40 image 0 instead of 0.75.
                        var ratio = (double)drawable.IntrinsicWidth / drawable.IntrinsicHeight;
                        var width = (int)(height * ratio);

                        drawable.SetBounds(drawable.IntrinsicWidth - width,
                                           (int)ContextExtensions.ToPixels(Context, imageMargin.Top),
                                           width,
                                           height);
                    }
                }

                // Only horizontal padding comes from the margin; the current top and bottom
                // padding are kept.
                Control.SetPadding((int)ContextExtensions.ToPixels(Context, imageMargin.Left), Control.PaddingTop,
                                   (int)ContextExtensions.ToPixels(Context, imageMargin.Right), Control.PaddingBottom);

                // The gap between image and text is taken from the right margin.
                Control.CompoundDrawablePadding = (int)ContextExtensions.ToPixels(Context, imageMargin.Right);
            }
        }
    }
}
