/*
 * Applies to every Entry in the app: strips the native text field's padding and background, and
 * while the field has focus sets the activity window to resize for the soft keyboard, returning to
 * no adjustment when focus leaves.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BRINENOR.App.Droid.CustomRenderer;
using Android.Views;
using Android.App;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEntryRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CustomEntryRenderer : EntryRenderer
    {
        private bool isDisposed;

        public CustomEntryRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Runs only when a new element arrives with an existing native control; Dispose
            // detaches the handler.
            if ((e.NewElement != null) && (Control != null))
            {
                Control?.SetPadding(0, 0, 0, 0);
                Control?.SetBackground(null);

                Control.FocusChange += OnFocusChanged;
            }
        }

        private void OnFocusChanged(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            // Changing the soft-input mode needs an Activity; with any other context the focus
            // change is ignored.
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
            // The flag keeps a second Dispose from detaching again or calling the base twice.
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
