/*
 * Gives CustomPicker on Android a bordered, rounded background and its own font. When an element
 * is attached, the native padding and background are cleared, then the font and border are
 * applied; later changes to font or border properties reapply only the matching part. The border
 * is a GradientDrawable built from FillColor, BorderColor and BorderThickness. If building it
 * throws, fixed standard colours are used instead.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.CustomRenderer;
using BRINENOR.App.Droid.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using AMethod = Android.Text.Method;
using CustomPicker = BRINENOR.App.Controls.CustomPicker;
using AGradientDrawable = Android.Graphics.Drawables.GradientDrawable;
using Exception = System.Exception;

[assembly: ExportRenderer(typeof(CustomPicker), typeof(CustomPickerRenderer))]

namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CustomPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        /// <summary>
        /// Both fallback colours are parsed again on each access, and they are read only by the
        /// catch block in UpdateBorders.
        /// </summary>
        private AColor StandardBordercolor => Android.Graphics.Color.ParseColor("#636161");
        private AColor StandardBackground => Android.Graphics.Color.ParseColor("#FFFFFF");
        public CustomPickerRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            // UpdateBorders, which runs right after, sets the padding to 16 on every side, so this
            // zero padding does not last.
            Control?.SetPadding(0, 0, 0, 0);
            Control?.SetBackground(null);
            UpdateFont();
            UpdateBorders(false);
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == CustomPicker.FontFamilyProperty.PropertyName || e.PropertyName == CustomPicker.FontSizeProperty.PropertyName)
            {
                UpdateFont();
            }
            else if (e.PropertyName == CustomPicker.BorderColorProperty.PropertyName || e.PropertyName == CustomPicker.BorderThicknessProperty.PropertyName ||
                     e.PropertyName == CustomPicker.FillColorProperty.PropertyName)
            {
                UpdateBorders(false);
            }
        }

        private void UpdateFont()
        {
            if (Control != null && Element != null)
            {
                var picker = Element as CustomPicker;
                // The typeface is kept only when the loaded one differs from Typeface.Default, so
                // a family that resolves to the default leaves the current typeface in place.
                var fontFamily = TypefaceUtil.LoadTypeface(Context, picker.FontFamily);
                if (fontFamily != Typeface.Default)
                {
                    Control.Typeface = fontFamily;
                }
                // The size is set in scaled pixels, so it follows the user's system font-size
                // setting.
                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)picker.FontSize);
            }
        }
        /// <summary>
        /// Builds a fresh border drawable on every call; the isSelected argument is not read.
        /// </summary>
        private void UpdateBorders(bool isSelected)
        {
            if (Control != null && Element != null)
            {
                var picker = Element as CustomPicker;
                AGradientDrawable border = new AGradientDrawable();
                // GradientDrawable corner radii are in pixels, so the 10 here is not scaled with
                // screen density; the same holds for the 16 px padding below.
                border.SetCornerRadius(10);
                Control?.SetPadding(16, 16, 16, 16);

                try
                {
                    // The thickness is truncated to whole pixels, so 1.5 gives a 1 px stroke.
                    int thickness = (int)picker.BorderThickness;
                    AColor backgroundColor = picker.FillColor.ToAndroid();
                    AColor borderColor = picker.BorderColor.ToAndroid();
                    border.SetCornerRadius(10);
                    border.SetColor(backgroundColor);
                    border.SetStroke(thickness, borderColor);
                    Control?.SetBackground(border);
                }
                catch (Exception e)
                {
                    // Any exception while reading or applying the picker's colours ends up here,
                    // giving a 2 px stroke in the standard colours.
                    border.SetColor(StandardBackground);
                    border.SetStroke(2, StandardBordercolor);
                    Control?.SetBackground(border);
                }
            }
        }
    }
}
