/*
 * Android side of the shared RangeSliderEffect. When it is attached to an element whose native
 * control is a RangeSliderControl, it turns the effect's ThumbSize into pixels and sets one scaled
 * drawable bitmap as the normal, pressed and disabled thumb. Any exception is caught and written
 * to the console, so attaching never throws. Detaching does nothing, so the thumb images stay set.
 */
using System;
using System.Linq;

using Android.Content.Res;
using Android.Graphics;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

using BRINENOR.App.Droid;
using BRINENOR.App.Controls;
using BRINENOR.App.Controls.Effects;
using BRINENOR.App.Droid.Controls;

[assembly: ResolutionGroupName("BRINENOR")]
[assembly: ExportEffect(typeof(BRINENOR.App.Droid.Effects.RangeSliderEffect), nameof(RangeSliderEffect))]
namespace BRINENOR.App.Droid.Effects
{
    public class RangeSliderEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                // Only the first shared effect of this type is read; if there is none, or the
                // control is another type, nothing changes.
                if (Element.Effects.FirstOrDefault(e => e is BRINENOR.App.Controls.Effects.RangeSliderEffect) is BRINENOR.App.Controls.Effects.RangeSliderEffect effect)
                {
                    if (Control is Droid.Controls.RangeSliderControl rangeSlider)
                    {
                        // ThumbSize is in density-independent units: 20 at density 2.0 gives 40
                        // pixels, and the cast drops any fraction.
                        var thumbSize = (int)(effect.ThumbSize * Control.Context.Resources.DisplayMetrics.Density);
                        Bitmap decoded = BitmapFactory.DecodeResource(Control.Resources, Resource.Drawable.ic_brightness_1_white_24dp);
                        Bitmap thumb = Bitmap.CreateScaledBitmap(decoded, thumbSize, thumbSize, true);
                        // The scaled copy is used from here on, so the decoded one is released.
                        if (thumb != decoded)
                            decoded.Recycle();
                        // All three thumb states share the same bitmap instance.
                        rangeSlider.ThumbImage = thumb;
                        rangeSlider.ThumbPressedImage = thumb;
                        rangeSlider.ThumbDisabledImage = thumb;
                    }
                }
            }
            catch(System.Exception ex)
            {
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
