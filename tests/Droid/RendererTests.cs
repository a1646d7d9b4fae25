/*
 * Shows each custom Forms control through its registered renderer on a launched activity and
 * checks the native result. The checks cover what a recording Canvas drew, the native view's
 * drawables, paddings and colours, and how touches and property changes flow back to the element.
 * Sizes double because the host runs at density 2, so a Forms width of 100 becomes 200 pixels.
 * Several tests lower Build.VERSION.SdkInt to KitKat to reach the older branch, and Dispose sets
 * it back to P. Draw renders into a canvas the size of the native view, and Native takes the first
 * child of the renderer's view group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Views;
using Android.Widget;
using BRINENOR.App.Controls;
using BRINENOR.App.Controls.Effects;
using BRINENOR.App.Droid;
using BRINENOR.App.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AColor = Android.Graphics.Color;
using Button = Android.Widget.Button;
using CornerRadius = BRINENOR.App.Controls.CornerRadius;
using FormsColor = Xamarin.Forms.Color;
using ImageButton = Android.Widget.ImageButton;
using ScrollView = Android.Widget.ScrollView;
using WebView = Android.Webkit.WebView;

namespace BRINENOR.Tests.Droid
{
    /// <summary>
    /// Each custom control shown through the renderer that the app registered for it, at density 2.
    /// </summary>
    [Collection("Android")]
    public class RendererTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test launches its own
        /// activity.
        /// </summary>
        private readonly FormsActivity activity = AndroidHost.Launch();

        public void Dispose()
        {
            // SdkInt is static. Without this reset, a test that switched to KitKat would leave
            // that level set for the tests after it.
            Build.VERSION.SdkInt = BuildVersionCodes.P;
        }

        private List<string> Draw(VisualElement element, double width = 100, double height = 50)
        {
            var view = AndroidHost.Show(element, activity, width, height).View;
            // The canvas is the view's pixel size, for example 200×100 for the default 100×50.
            var canvas = new Canvas(view.Width, view.Height);
            view.Draw(canvas);
            return canvas.Drawn;
        }

        /// <summary>
        /// Throws InvalidCastException when the first child is not a T.
        /// </summary>
        private T Native<T>(VisualElement element) where T : Android.Views.View => (T)((ViewGroup)AndroidHost.Show(element, activity).View).GetChildAt(0);

        private static MotionEvent Touch(MotionEventActions action, float x, float y, long time = 0) => AndroidHost.Touch(action, x, y, time);

        [Fact]
        public void RoundedBoxViewRoundsAllOrTheFlaggedCorners()
        {
            var drawn = Draw(new RoundedBoxView { Color = FormsColor.Red, BorderColor = FormsColor.Black, BorderWidth = 1.5, CornerRadius = new CornerRadius(10) });
            // Corner radius 10 and border width 1.5 become r 20 and stroke width 3 at density 2.
            // The fill is drawn before the stroke.
            Assert.Equal(new[] { "RoundRect (0,0,200,100) r 20,20 Fill #FFFF0000", "RoundRect (0,0,200,100) r 20,20 Stroke #FF000000 width 3" }, drawn);

            drawn = Draw(new RoundedBoxView { Color = FormsColor.Red, CornerRadius = new CornerRadius(10, CornerRadius.Corner.TopLeft) });
            // Only the flagged top-left corner gets a real curve (Q 0,0 20,0). The other corners
            // have zero-length curves at their own points.
            Assert.Equal("Path M 20,0 L 200,0 Q 200,0 200,0 L 200,100 Q 200,100 200,100 L 0,100 Q 0,100 0,100 L 0,20 Q 0,0 20,0 Z Fill #FFFF0000", drawn[0]);
            Assert.StartsWith("Path", drawn[1]);
        }

        [Fact]
        public void CircleViewFillsAndStrokesInsideTheSmallerSide()
        {
            // 60×40 becomes 120×80 pixels with the centre at (60,40). The radius is 1.5 pixels
            // inside half the smaller side, and the fill is clipped to the same circle the border
            // is stroked on.
            var drawn = Draw(new CircleView { FillColor = FormsColor.Blue, BorderColor = FormsColor.White, BorderThickness = 1 }, 60, 40);
            Assert.Equal(new[] { "Save", "Clip Circle 60,40 r 38.5 Ccw", "Path Circle 60,40 r 38.5 Ccw Fill #FF0000FF", "Restore", "Path Circle 60,40 r 38.5 Ccw Stroke #FFFFFFFF width 3" }, drawn);

            // Under KitKat the renderer switches to a software layer. With no border, only the
            // clipped fill is logged, four entries instead of five.
            Build.VERSION.SdkInt = BuildVersionCodes.Kitkat;
            var renderer = AndroidHost.Show(new CircleView { FillColor = FormsColor.Blue }, activity, 40, 40).View;
            var canvas = new Canvas(80, 80);
            renderer.Draw(canvas);
            Assert.Equal(4, canvas.Drawn.Count);
            Assert.Equal("Path Circle 40,40 r 40 Ccw Fill #FF0000FF", canvas.Drawn[2]);
            Assert.Equal(LayerType.Software, renderer.LayerType);
        }

        [Fact]
        public void CustomFrameDrawsItsOutline()
        {
            var drawn = Draw(new CustomFrame { CornerRadius = 6, BorderColor = FormsColor.Gray });
            // Corner radius 6 becomes 12 pixels.
            Assert.Equal("Path RoundRect (0,0,200,100) r 12,12 Cw Stroke #FF808080 width 4", drawn.Last());
        }

        [Fact]
        public void CustomButtonBackgroundOnBothSdkBranches()
        {
            var element = new CustomButton { BackgroundColor = FormsColor.FromRgb(0, 128, 0), CornerRadius = 8 };
            var button = Native<Button>(element);
            var ripple = Assert.IsType<RippleDrawable>(button.Background);
            // The ripple is the background lightened by 40%: 0 + 0.4·255 = 102 and 128 + 0.4·127 =
            // 178.8, which rounds to 179.
            Assert.Equal(new AColor(102, 179, 102).ToArgb(), ripple.Color.DefaultColor.ToArgb());
            // Corner radius 8 becomes an outer radius of 16 pixels.
            Assert.Equal(16, ((RoundRectShape)((ShapeDrawable)ripple.Content).Shape).OuterRadii[0]);
            // With no StateListAnimator and no TransformationMethod, the button gets no press
            // elevation animation and keeps its text case as given.
            Assert.Null(button.StateListAnimator);
            Assert.Null(button.TransformationMethod);

            // Changing CornerRadius after rendering rebuilds the background: 4 becomes 8 pixels.
            element.CornerRadius = 4;
            Assert.Equal(8, ((RoundRectShape)((ShapeDrawable)((RippleDrawable)button.Background).Content).Shape).OuterRadii[0]);

            Build.VERSION.SdkInt = BuildVersionCodes.Kitkat;
            button = Native<Button>(new CustomButton { BackgroundColor = FormsColor.FromRgb(0, 128, 0) });
            // Under KitKat a state list is used instead of a ripple.
            var states = Assert.IsType<StateListDrawable>(button.Background);
            Assert.Equal(new[] { Android.Resource.Attribute.StatePressed }, states.States[0].States);
            // The pressed colour is lightened by 20%: 0.2·255 = 51 and 128 + 0.2·127 = 153.4,
            // which gives 153.
            Assert.Equal(new AColor(51, 153, 51).ToArgb(), ((ShapeDrawable)states.States[0].Drawable).Paint.Color.ToArgb());
            // The third entry has an empty state set, so it matches any state not matched before
            // it.
            Assert.Empty(states.States[2].States);
            Assert.NotNull(button.StateListAnimator);

            // With no BackgroundColor, the button falls back to the platform's list selector
            // drawable.
            Assert.Equal("Resource " + Android.Resource.Drawable.ListSelectorBackground, Native<Button>(new CustomButton()).Background.ToString());
        }

        [Fact]
        public void CustomButtonImageMarginAndSystemPaddings()
        {
            var element = new CustomButton { ImageSource = "icon.png", ImageMargin = new Thickness(2, 4, 6, 0) };
            var button = Native<Button>(element);
            var image = button.GetCompoundDrawables()[0];
            Assert.Equal("(8,8,64,64)", image.Bounds.ToString());
            // The left margin 2 becomes left padding 4, and the right margin 6 becomes right
            // padding 12.
            Assert.Equal((4, 12, 12), (button.PaddingLeft, button.PaddingRight, button.CompoundDrawablePadding));

            var narrow = new BitmapDrawable(new Bitmap(36, 72));
            var empty = new BitmapDrawable(new Bitmap(36, 0));
            button.SetCompoundDrawables(narrow, null, empty, null);
            // Setting ImageMargin again re-lays out whatever compound drawables the button holds
            // now. A bitmap with zero height ends up with empty bounds.
            element.ImageMargin = new Thickness(2, 4, 6, 1);
            Assert.Equal(("(4,8,32,64)", "(0,0,0,0)"), (narrow.Bounds.ToString(), empty.Bounds.ToString()));

            // By default the platform padding is removed. HasSystemPaddings keeps it.
            Assert.Equal((0, 0), (Native<Button>(new CustomButton()).PaddingLeft, Native<Button>(new CustomButton()).PaddingTop));
            var kept = Native<Button>(new CustomButton { HasSystemPaddings = true });
            Assert.Equal((32, 28), (kept.PaddingLeft, kept.PaddingTop));
        }

        [Fact]
        public void CheckboxShowsItsBitmapsTogglesAndPads()
        {
            var checkbox = new Checkbox { CheckedSource = "icon.png", UncheckedSource = "ic_brightness_1_white_24dp.png", ImagePadding = 4 };
            var button = Native<ImageButton>(checkbox);
            var selector = Assert.IsType<StateListDrawable>(button.Drawable);
            string Shown() => selector.Current(button.DrawableState).ToString();
            Assert.Equal("Bitmap 24x24", Shown());
            // ImagePadding 4 becomes 8 pixels.
            Assert.Equal(8, button.PaddingLeft);

            // The check state changes on Up, not Down, and each Up toggles it.
            button.DispatchTouchEvent(Touch(MotionEventActions.Down, 5, 5));
            Assert.False(checkbox.Checked);
            button.DispatchTouchEvent(Touch(MotionEventActions.Up, 5, 5));
            Assert.True(checkbox.Checked);
            Assert.Equal("Bitmap 72x72", Shown());
            button.DispatchTouchEvent(Touch(MotionEventActions.Up, 5, 5));
            Assert.False(checkbox.Checked);

            // As a radio button, a tap on a checked box leaves it checked, and the native view
            // shows it as selected.
            checkbox.IsRadioButton = true;
            checkbox.Checked = true;
            Assert.True(button.Selected);
            button.DispatchTouchEvent(Touch(MotionEventActions.Up, 5, 5));
            Assert.True(checkbox.Checked);

            // If the checked image cannot be found, no drawable is set at all, even though the
            // unchecked image exists.
            Assert.Null(Native<ImageButton>(new Checkbox { CheckedSource = "missing.png", UncheckedSource = "icon.png" }).Drawable);
        }

        [Fact]
        public void EntryAndExpandableEditorResizeTheWindowWhileFocused()
        {
            foreach (var element in new VisualElement[] { new Entry(), new ExpandableEditor() })
            {
                var text = Native<EditText>(element);
                text.RequestFocus();
                // Focus switches the window to AdjustResize. Losing focus sets AdjustNothing
                // again, so the window resizes only while editing.
                Assert.Equal(SoftInput.AdjustResize, activity.Window.SoftInputMode);
                text.ClearFocus();
                Assert.Equal(SoftInput.AdjustNothing, activity.Window.SoftInputMode);
                Assert.Equal(0, text.PaddingLeft);
            }

            var editor = new ExpandableEditor { ExtraTopClickableArea = 10, TextColor = FormsColor.Red };
            var editText = Native<EditText>(editor);
            // ExtraTopClickableArea 10 becomes 20 pixels of top padding, and font padding is
            // turned off.
            Assert.Equal((20, false), (editText.PaddingTop, editText.IncludeFontPadding));
            Assert.Equal(AColor.Transparent.ToArgb(), ((ColorDrawable)editText.Background).Color.ToArgb());
            // A colour change after rendering is applied to the live EditText.
            editor.TextColor = FormsColor.Blue;
            Assert.Equal(AColor.ParseColor("#0000FF").ToArgb(), editText.CurrentTextColor.ToArgb());
        }

        [Fact]
        public void CustomPickerFontAndBorder()
        {
            var fonts = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "fonts");
            Directory.CreateDirectory(fonts);
            File.WriteAllBytes(System.IO.Path.Combine(fonts, "Picker.ttf"), new byte[4]);

            var picker = new CustomPicker { FontFamily = "fonts/Picker.ttf#Picker", FontSize = 16, BorderColor = FormsColor.Gray, BorderThickness = 1.5, FillColor = FormsColor.White };
            var text = Native<EditText>(picker);
            // The font is loaded from the asset path before '#', and size 16 becomes a text size
            // of 32 pixels.
            Assert.Equal(("fonts/Picker.ttf", 32f), (text.Typeface.Name, text.TextSize));
            var border = Assert.IsType<GradientDrawable>(text.Background);
            Assert.Equal("Gradient #FFFFFFFF radius 10 stroke 1 #FF808080", border.ToString());
            // The top padding is 16 pixels.
            Assert.Equal(16, text.PaddingTop);

            // Border and fill changes each rebuild the gradient and keep the other colour.
            picker.BorderColor = FormsColor.Red;
            Assert.Equal("Gradient #FFFFFFFF radius 10 stroke 1 #FFFF0000", text.Background.ToString());
            picker.FillColor = FormsColor.Yellow;
            Assert.Equal("Gradient #FFFFFF00 radius 10 stroke 1 #FFFF0000", text.Background.ToString());
            // A font that cannot be found leaves the previous typeface in place.
            picker.FontFamily = "fonts/Missing.ttf";
            Assert.Equal("fonts/Picker.ttf", text.Typeface.Name);
        }

        [Fact]
        public void CustomSliderThumbAndTrackColour()
        {
            var slider = new CustomSlider { ThumbSize = 20, TrackColor = FormsColor.Red };
            var seekBar = Native<SeekBar>(slider);
            Assert.False(seekBar.SplitTrack);
            // ThumbSize 20 gives a 40×40 thumb bitmap.
            Assert.Equal("Bitmap 40x40", seekBar.Thumb.ToString());
            // The track is tinted in Src mode, which replaces the drawable's own colour.
            Assert.Equal((AColor.ParseColor("#FF0000").ToArgb(), PorterDuff.Mode.Src), (seekBar.ProgressDrawable.ColorFilter.Value.ToArgb(), seekBar.ProgressDrawable.ColorFilterMode.Value));

            // A new TrackColor re-tints the existing progress drawable.
            slider.TrackColor = FormsColor.Blue;
            Assert.Equal(AColor.ParseColor("#0000FF").ToArgb(), seekBar.ProgressDrawable.ColorFilter.Value.ToArgb());
        }

        [Fact]
        public void HyperLinkLabelIsUnderlined()
        {
            var label = new Label { Text = "Terms" };
            var text = Native<TextView>(label);
            Assert.True(text.PaintFlags.HasFlag(PaintFlags.UnderlineText));
            // The underline flag must survive a change of text.
            label.Text = "Privacy";
            Assert.Equal("Privacy", text.Text);
            Assert.True(text.PaintFlags.HasFlag(PaintFlags.UnderlineText));
        }

        [Fact]
        public void CustomScrollViewWithScrollOffLeavesTouchesToTheChildren()
        {
            var element = new CustomScrollView { Content = new CustomButton(), IsScrollEnabled = false };
            var scroll = (ScrollView)AndroidHost.Show(element, activity).View;

            // With scrolling off, the 40-pixel drag is still consumed, but ScrollY stays 0.
            scroll.DispatchTouchEvent(Touch(MotionEventActions.Down, 10, 60));
            Assert.True(scroll.DispatchTouchEvent(Touch(MotionEventActions.Move, 10, 20)));
            Assert.Equal(0, scroll.ScrollY);

            // With scrolling on, the same drag from y 60 to y 20 scrolls by 60 − 20 = 40.
            element.IsScrollEnabled = true;
            scroll.DispatchTouchEvent(Touch(MotionEventActions.Down, 10, 60));
            scroll.DispatchTouchEvent(Touch(MotionEventActions.Move, 10, 20));
            Assert.Equal(40, scroll.ScrollY);
        }

        [Fact]
        public void ExtendedViewCellShowsItsSelectedBackground()
        {
            var cell = new ExtendedViewCell { View = new Label(), SelectedBackgroundColor = FormsColor.Yellow };
            var recycled = new ViewGroup(activity);
            var unselected = new ColorDrawable(AColor.Gray);
            recycled.SetBackground(unselected);
            // The gray view is passed in as the recycled view the cell is built on.
            var view = Platform.CreateCell(cell, recycled, null, activity);
            // Selecting the cell shows SelectedBackgroundColor. Deselecting puts back the very
            // drawable the recycled view had.
            cell.SetValue(ListViewAdapter.IsSelectedProperty, true);
            Assert.Equal(AColor.ParseColor("#FFFF00").ToArgb(), ((ColorDrawable)view.Background).Color.ToArgb());
            cell.SetValue(ListViewAdapter.IsSelectedProperty, false);
            Assert.Same(unselected, view.Background);
        }

        [Fact]
        public void DragAndDropLayoutGetsTheTouchesAfterALongPress()
        {
            var layout = new DragAndDropLayout();
            var touched = new List<string>();
            layout.Touched += (action, point) => touched.Add($"{action} {point.X},{point.Y}");
            var view = AndroidHost.Show(layout, activity).View;

            // A 100 ms tap is not a long press, so Touched gets nothing.
            view.DispatchTouchEvent(Touch(MotionEventActions.Down, 20, 20, 0));
            view.DispatchTouchEvent(Touch(MotionEventActions.Up, 20, 20, 100));
            Assert.Empty(touched);

            // After a long press, four touches yield three events in density-independent units.
            // Pixel (20,20) becomes 10,10 and (60,40) becomes 30,20. The small move does not show
            // up as a separate Moved event.
            foreach (var touch in new[] { Touch(MotionEventActions.Down, 20, 20, 1000), Touch(MotionEventActions.Move, 22, 20, 1600), Touch(MotionEventActions.Move, 60, 40, 1700), Touch(MotionEventActions.Up, 60, 40, 1800) })
                view.DispatchTouchEvent(touch);
            Assert.Equal(new[] { "Pressed 10,10", "Moved 30,20", "Released 30,20" }, touched);

            touched.Clear();
            view.DispatchTouchEvent(Touch(MotionEventActions.Down, 20, 20, 2000));
            view.DispatchTouchEvent(Touch(MotionEventActions.Move, 20, 20, 2600));
            // A Cancel after a long press is reported as Canceled at the last position.
            view.DispatchTouchEvent(Touch(MotionEventActions.Cancel, 20, 20, 2700));
            Assert.Equal(new[] { "Pressed 10,10", "Canceled 10,10" }, touched);
        }

        [Fact]
        public void CustomWebViewPageReachesTheElement()
        {
            var element = new CustomWebView { Source = "http://127.0.0.1/page.html" };
            var invoked = new List<string>();
            element.ActionInvoked += (s, data) => invoked.Add(data);
            var webView = Native<WebView>(element);

            Assert.Equal("http://127.0.0.1/page.html", webView.Url);
            // Bridge method names are case sensitive. "invokeAction" is accepted and
            // "InvokeAction" is refused, so only "accept" reaches ActionInvoked.
            Assert.True(webView.CallFromPage(BRINENOR.App.Droid.CustomRenderer.Helpers.JSBridge.JsClassName, "invokeAction", "accept"));
            Assert.False(webView.CallFromPage(BRINENOR.App.Droid.CustomRenderer.Helpers.JSBridge.JsClassName, "InvokeAction", "ignored"));
            Assert.Equal(new[] { "accept" }, invoked);
        }

        [Fact]
        public void RangeSliderEffectSizesTheThumbs()
        {
            var slider = new RangeSlider();
            slider.Effects.Add(new RangeSliderEffect { ThumbSize = 20 });
            var control = Native<RangeSliderControl>(slider);
            // ThumbSize 20 gives the same 40×40 bitmap for the normal, pressed and disabled
            // thumbs.
            Assert.Equal(new[] { "Bitmap 40x40" }, new[] { control.ThumbImage, control.ThumbPressedImage, control.ThumbDisabledImage }.Select(b => b.ToString()).Distinct());

            var tooSmall = new RangeSlider();
            tooSmall.Effects.Add(new RangeSliderEffect { ThumbSize = 0.2 });
            // ThumbSize 0.2 is 0.4 pixels at density 2, and no thumb image is made.
            Assert.Null(Native<RangeSliderControl>(tooSmall).ThumbImage);
        }
    }
}
