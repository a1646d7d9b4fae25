/*
 * Customizes the slider: its thumb is a bundled white circle scaled to the slider's ThumbSize, and
 * its track is tinted with TrackColor. Both are set when an element is attached; afterwards only
 * TrackColor changes are applied, so a later ThumbSize change has no effect here.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BRINENOR.App.Droid.CustomRenderer;
using BRINENOR.App.Controls;

[assembly: ExportRenderer(typeof(CustomSlider), typeof(CustomSliderRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CustomSliderRenderer : SliderRenderer
    {
        public CustomSliderRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Stops the platform from leaving a gap in the track around the thumb.
                Control.SplitTrack = false;

                UpdateThumbImage();
                UpdateTrackColor();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CustomSlider.TrackColorProperty.PropertyName)
            {
                UpdateTrackColor();
            }
        }

        private void UpdateTrackColor()
        {
            if (Control != null && Element != null)
            {
                // The Src mode replaces the progress drawable's pixels with the colour, so the
                // filled and unfilled parts of the track take the same colour.
                var customSlider = Element as CustomSlider;

                // Set track color.
                Control.ProgressDrawable.SetColorFilter(customSlider.TrackColor.ToAndroid(), PorterDuff.Mode.Src);
            }
        }

        private void UpdateThumbImage()
        {
            if (Control != null && Element != null)
            {
                var customSlider = Element as CustomSlider;
                // ThumbSize is in dp; a size of 20 at density 3 gives a 60 by 60 pixel bitmap.
                var circleSize = (int)(customSlider.ThumbSize * Context.Resources.DisplayMetrics.Density);

                // The resource must be a bitmap drawable, or the cast throws.
                var largeCircle = ((BitmapDrawable)ContextCompat.GetDrawable(Context, Resource.Drawable.ic_brightness_1_white_24dp)).Bitmap;
                var scaledCircle = Bitmap.CreateScaledBitmap(largeCircle, circleSize, circleSize, true);
                var drawable = new BitmapDrawable(Resources, scaledCircle);

                // Set thumb image.
                Control.SetThumb(drawable);
            }
        }
    }
}
