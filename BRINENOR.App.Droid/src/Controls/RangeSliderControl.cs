/*
 * Registers RangeSliderRenderer for the shared RangeSlider element, so each RangeSlider gets a
 * RangeSliderControl. The control only carries three thumb bitmaps, which nothing here assigns or
 * draws.
 */
using Android.Content;
using Android.Graphics;
using BRINENOR.App.Controls;
using BRINENOR.App.Droid.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(RangeSlider), typeof(RangeSliderRenderer))]
namespace BRINENOR.App.Droid.Controls
{
    /// <summary>
    /// The native range slider, with an image for each state of its thumbs.
    /// </summary>
    public class RangeSliderControl : Android.Views.View
    {
        public RangeSliderControl(Context context) : base(context)
        {
        }

        public Bitmap ThumbImage { get; set; }
        public Bitmap ThumbPressedImage { get; set; }
        public Bitmap ThumbDisabledImage { get; set; }
    }

    public class RangeSliderRenderer : ViewRenderer<RangeSlider, RangeSliderControl>
    {
        public RangeSliderRenderer(Context context) : base(context)
        {
        }

        protected override RangeSliderControl CreateNativeControl() => new RangeSliderControl(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<RangeSlider> e)
        {
            base.OnElementChanged(e);
            // A control is created only for a new element when none exists yet, so one control is
            // kept across element changes. When the element is removed (NewElement is null), the
            // existing control stays.
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
        }
    }
}
