/*
 * Underlines the text of labels on Android. The renderer is exported for Xamarin.Forms.Label
 * itself, so it applies to labels in general rather than to one subclass. The underline is set
 * when an element is attached and set again after each change to Text or FormattedText.
 */
using System;
using System.Diagnostics;
using Android.Content;
using Android.Graphics;
using BRINENOR.App.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Debug = System.Diagnostics.Debug;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Label), typeof(HyperLinkLabelRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    public class HyperLinkLabelRenderer : LabelRenderer
    {
        public HyperLinkLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                SetUnderline();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName ||
               e.PropertyName == Xamarin.Forms.Label.FormattedTextProperty.PropertyName)
                SetUnderline();
        }

        /// <summary>
        /// Only the default argument, true, is ever passed, so the clearing branch is not reached.
        /// </summary>
        private void SetUnderline(bool underlined = true)
        {
            try
            {
                // OR adds the underline flag and keeps the other paint flags; AND with the
                // complement clears only that flag.
                if (underlined)
                    //https://stackoverflow.com/questions/9812350/how-can-i-set-a-flag-for-an-enum
                    Control.PaintFlags |= PaintFlags.UnderlineText;
                else
                    //https://stackoverflow.com/questions/1332834/c-sharp-and-bit-flags-bitwise-operators
                    Control.PaintFlags &= ~PaintFlags.UnderlineText;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing native view, is written to the console and the
                // label is left without an underline.
                Console.WriteLine("Cannot underline Label: " + ex.Message);
            }
        }
    }
}
