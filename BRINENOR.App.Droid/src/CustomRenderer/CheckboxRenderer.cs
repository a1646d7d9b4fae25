/*
 * Renders the checkbox control as an Android ImageButton whose image comes from a state-list
 * drawable: the checked image shows while the button is selected, the unchecked one otherwise.
 * OnElementChanged builds the button once with a round ripple or pressed-state background, then
 * syncs image, padding and checked state, and later property changes rerun only the matching
 * update. A shared touch listener reaches the renderer through the button's Tag and, on release,
 * updates the selected state and writes it to the element's Checked property.
 */
using System;
using System.Threading.Tasks;
using BRINENOR.App.Droid.CustomRenderer;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BRINENOR.App.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using ImageButton = Android.Widget.ImageButton;

[assembly: ExportRenderer(typeof(BRINENOR.App.Droid.Controls.Checkbox), typeof(CheckboxRenderer))]
namespace BRINENOR.App.Droid.CustomRenderer
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class CheckboxRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<Controls.Checkbox, ImageButton>
    {
        /// <summary>
        /// Set by Dispose; UpdateBitmap reads it after its awaits so a load that finishes late does
        /// not touch a disposed control.
        /// </summary>
        bool _isDisposed;

        public CheckboxRenderer(Android.Content.Context context)
            : base(context)
        {
        }

        protected override ImageButton CreateNativeControl()
        {
            return new ImageButton(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Controls.Checkbox> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The native button is created only for the first element; a renderer given a new
                // element keeps its button and just reruns the three updates below.
                if (Control == null)
                {
                    var button = CreateNativeControl();
                    button.SetScaleType(ImageView.ScaleType.FitCenter);
                    button.SetAdjustViewBounds(true);

                    // Default press colour, black at alpha 31 of 255, used below Lollipop; from
                    // Lollipop the theme's ColorControlHighlight replaces it, or gray if the theme
                    // has none.
                    var borderColor = new Color(0, 0, 0, 31);

                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    {
                        int[] attributes = { Android.Resource.Attribute.ColorControlHighlight };
                        var a = Context.Theme.ObtainStyledAttributes(attributes);
                        borderColor = new Color(a.GetColor(0, Color.Gray));
                        a.Recycle();
                    }

                    Drawable backgroundDrawable = CreateBackgroundDrawable(Color.Transparent, borderColor);
                    button.SetBackground(backgroundDrawable);

                    button.SetOnTouchListener(ButtonTouchListener.Instance.Value);
                    // The Tag is the only link from the shared listener back to this renderer;
                    // Dispose clears it.
                    button.Tag = this;
                    SetNativeControl(button);
                }

                // UpdateBitmap is async void and not awaited, so padding and checked state are
                // applied before the images finish loading.
                UpdateBitmap();
                UpdateImagePadding();
                UpdateControlCheckedState();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Controls.Checkbox.CheckedSourceProperty.PropertyName ||
                     e.PropertyName == Controls.Checkbox.UncheckedSourceProperty.PropertyName)
            {
                UpdateBitmap();
            }
            else if (e.PropertyName == Controls.Checkbox.ImagePaddingProperty.PropertyName)
            {
                UpdateImagePadding();
            }
            else if (e.PropertyName == Controls.Checkbox.CheckedProperty.PropertyName)
            {
                UpdateControlCheckedState();
            }
        }

        /// <summary>
        /// StateListDrawable uses the first entry whose state set matches, so the selected entry
        /// goes first and a selected button shows the checked image even when disabled. The empty
        /// state set matches everything, so the unchecked image covers every other case. A null
        /// bitmap leaves its entries out.
        /// </summary>
        protected virtual StateListDrawable CreateSelector(Bitmap uncheckedBitmap, Bitmap checkedBitmap)
        {
            var res = new StateListDrawable();
            var drawableUnchecked = (uncheckedBitmap != null)
                                        ? new BitmapDrawable(uncheckedBitmap)
                                        : null;
            var drawableChecked = (checkedBitmap != null)
                                      ? new BitmapDrawable(checkedBitmap)
                                      : null;

            if (drawableChecked != null)
            {
                res.AddState(new[] { Android.Resource.Attribute.StateSelected }, drawableChecked);
            }

            if (drawableUnchecked != null)
            {
                res.AddState(new[] { -Android.Resource.Attribute.StateEnabled }, drawableUnchecked);
                res.AddState(new int[0], drawableUnchecked);
            }

            return res;
        }

        protected virtual async void UpdateBitmap()
        {
            // Either load yields null for a missing source, a load error or a detached element.
            var uncheckedImage = await LoadBitmap(Element?.UncheckedSource);
            var checkedImage = await LoadBitmap(Element?.CheckedSource);

            if (_isDisposed)
            {
                return;
            }

            // The drawable changes only when both images loaded; otherwise the previous one stays.
            if (uncheckedImage != null && checkedImage != null)
            {
                Control.SetImageDrawable(CreateSelector(uncheckedImage, checkedImage));
            }

            uncheckedImage?.Dispose();
            checkedImage?.Dispose();

            // Lets layout remeasure the control for the new image.
            IVisualElementController controller = Element;

            controller?.NativeSizeChanged();
        }

        /// <summary>
        /// Any exception from the file image source handler is written to the console and gives
        /// null. If the element was detached during the await, the bitmap is disposed and null
        /// returned.
        /// </summary>
        protected virtual async Task<Bitmap> LoadBitmap(ImageSource imageSource)
        {
            if (imageSource == null)
            {
                return null;
            }

            Bitmap bitmap = null;
            try
            {
                var handler = new FileImageSourceHandler();
                bitmap =
                    await handler.LoadImageAsync(imageSource, Context);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Can't load image: " + ex);
            }

            if (this.Element == null)
            {
                bitmap?.Dispose();
                return null;
            }

            return bitmap;
        }

        void UpdateImagePadding()
        {
            if (Element != null && Control != null)
            {
                // Converts ImagePadding from dp to pixels and truncates: 3 at density 1.5 gives
                // 4.5, so 4 pixels on every side.
                var left = (int)(Element.ImagePadding * Resources.System.DisplayMetrics.Density);
                Control.SetPadding(left, left, left, left);
            }
        }

        void UpdateControlCheckedState()
        {
            if (Element != null && Control != null)
            {
                Control.Selected = Element.Checked;
            }
        }

        /// <summary>
        /// From Lollipop, a ripple in pressedColor over a normalColor fill, masked by a white oval
        /// so the ripple stays circular. Earlier versions get a pressedColor oval while pressed and
        /// a normalColor oval otherwise, fading out over 200 ms.
        /// </summary>
        Drawable CreateBackgroundDrawable(Color normalColor, Color pressedColor)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                return new RippleDrawable(ColorStateList.ValueOf(pressedColor), new ColorDrawable(normalColor), GetShapeDrawable(Color.White));
            }
            var states = new StateListDrawable();
            states.SetExitFadeDuration(200);
            states.AddState(
                new[] { Android.Resource.Attribute.StatePressed },
                GetShapeDrawable(pressedColor));
            states.AddState(new int[0], GetShapeDrawable(normalColor));
            return states;
        }

        Drawable GetShapeDrawable(Color color)
        {
            var res = new ShapeDrawable(new OvalShape())
                          {
                              Paint = { Color = color }
                          };
            return res;
        }

        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            if (disposing && Control != null)
            {
                Control.SetOnTouchListener(null);
                Control.Tag = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// One instance serves every checkbox button; it keeps no per-button state.
        /// </summary>
        private class ButtonTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
        {
            public static readonly Lazy<ButtonTouchListener> Instance = new Lazy<ButtonTouchListener>(() => new ButtonTouchListener());

            public bool OnTouch(Android.Views.View v, MotionEvent e)
            {
                var renderer = v.Tag as CheckboxRenderer;
                if (renderer != null)
                {
                    if (e.Action == MotionEventActions.Up)
                    {
                        var element = renderer?.Element;
                        if (element != null)
                        {
                            // A radio button always ends selected on release; a plain checkbox
                            // flips. Setting Checked raises a property change that runs
                            // UpdateControlCheckedState with the same value.
                            v.Selected = element.IsRadioButton || !v.Selected;
                            element.Checked = v.Selected;
                        }
                    }
                }

                // Returning false leaves the event unconsumed, so the button still shows its
                // normal pressed and ripple feedback.
                return false;
            }
        }
    }
}
