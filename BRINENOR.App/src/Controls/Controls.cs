/*
 * Declares the shared custom controls and their bindable properties for the platform renderers and
 * effects to read. Most classes add only state, with no behaviour. DragAndDropLayout and
 * CustomWebView expose a public method that raises their event, so platform code can pass in
 * touches or page strings. RangeSliderEffect reaches its platform effect by a resolution name, and
 * RangeSlider is an empty element.
 */
using System;
using Xamarin.Forms;

namespace BRINENOR.App.Controls
{
    /// <summary>
    /// A card that follows the user's pan gestures.
    /// </summary>
    public class SwipeCardView : ContentView
    {
    }

    /// <summary>
    /// Adds no members; having its own type lets a renderer be registered for it apart from Frame.
    /// </summary>
    public class CustomFrame : Frame
    {
    }

    public class RoundedBoxView : BoxView
    {
        /// <summary>
        /// Hides BoxView's CornerRadiusProperty with one typed as this project's CornerRadius
        /// struct, which also flags the corners to round. Code that holds the view as a BoxView
        /// still reaches BoxView's property. The default has Radius 0 and Corners None, and that
        /// struct treats None as every corner.
        /// </summary>
        public static new readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(RoundedBoxView), default(CornerRadius));
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedBoxView), Color.Default);
        /// <summary>
        /// The default 0.0 must stay a double literal to match the property type.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(RoundedBoxView), 0.0);

        public new CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
    }

    public class CircleView : BoxView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleView), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(CircleView), 0.0);
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(CircleView), Color.Default);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Color FillColor { get => (Color)GetValue(FillColorProperty); set => SetValue(FillColorProperty, value); }
    }

    public class ExtendedViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to true, so a cell is clickable unless this is set to false.
        /// </summary>
        public static readonly BindableProperty IsClickableProperty = BindableProperty.Create(nameof(IsClickable), typeof(bool), typeof(ExtendedViewCell), true);
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCell), Color.Default);

        public bool IsClickable { get => (bool)GetValue(IsClickableProperty); set => SetValue(IsClickableProperty, value); }
        public Color SelectedBackgroundColor { get => (Color)GetValue(SelectedBackgroundColorProperty); set => SetValue(SelectedBackgroundColorProperty, value); }
    }

    /// <summary>
    /// The phase of a touch that DragAndDropLayout passes to its Touched handlers.
    /// </summary>
    public enum TouchAction
    {
        Pressed,
        Moved,
        Released,
        Canceled
    }

    /// <summary>
    /// A layout whose children are dragged: the platform reports each touch, in layout units.
    /// </summary>
    public class DragAndDropLayout : RelativeLayout
    {
        /// <summary>
        /// Handlers receive the phase and the position.
        /// </summary>
        public event Action<TouchAction, Point> Touched;

        /// <summary>
        /// When no handler is attached, the null-conditional invoke skips the call, so a touch is
        /// simply dropped. Handlers run synchronously on the caller's thread.
        /// </summary>
        public void OnTouch(TouchAction action, Point position)
        {
            Touched?.Invoke(action, position);
        }
    }

    public class CustomButton : Button
    {
        public static readonly BindableProperty HasSystemPaddingsProperty = BindableProperty.Create(nameof(HasSystemPaddings), typeof(bool), typeof(CustomButton), false);
        /// <summary>
        /// The default Thickness is zero on all four sides.
        /// </summary>
        public static readonly BindableProperty ImageMarginProperty = BindableProperty.Create(nameof(ImageMargin), typeof(Thickness), typeof(CustomButton), default(Thickness));

        public bool HasSystemPaddings { get => (bool)GetValue(HasSystemPaddingsProperty); set => SetValue(HasSystemPaddingsProperty, value); }
        public Thickness ImageMargin { get => (Thickness)GetValue(ImageMarginProperty); set => SetValue(ImageMarginProperty, value); }
    }

    public class CustomSlider : Slider
    {
        public static readonly BindableProperty TrackColorProperty = BindableProperty.Create(nameof(TrackColor), typeof(Color), typeof(CustomSlider), Color.Default);
        /// <summary>
        /// Thumbs are 20 units unless this is set.
        /// </summary>
        public static readonly BindableProperty ThumbSizeProperty = BindableProperty.Create(nameof(ThumbSize), typeof(double), typeof(CustomSlider), 20.0);

        public Color TrackColor { get => (Color)GetValue(TrackColorProperty); set => SetValue(TrackColorProperty, value); }
        public double ThumbSize { get => (double)GetValue(ThumbSizeProperty); set => SetValue(ThumbSizeProperty, value); }
    }

    /// <summary>
    /// A web view whose page calls back into the app through invokeAction.
    /// </summary>
    public class CustomWebView : WebView
    {
        /// <summary>
        /// The sender is this view, and the page's string is passed through unchanged; nothing here
        /// parses it.
        /// </summary>
        public event EventHandler<string> ActionInvoked;

        /// <summary>
        /// Does nothing when no handler is attached. Handlers run synchronously on the calling
        /// thread.
        /// </summary>
        public void InvokeAction(string data)
        {
            ActionInvoked?.Invoke(this, data);
        }
    }

    public class CustomPicker : Picker
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomPicker), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(CustomPicker), 0.0);
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(CustomPicker), Color.Default);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Color FillColor { get => (Color)GetValue(FillColorProperty); set => SetValue(FillColorProperty, value); }
    }

    public class CustomScrollView : ScrollView
    {
        /// <summary>
        /// Defaults to true, so scrolling stays on unless it is turned off.
        /// </summary>
        public static readonly BindableProperty IsScrollEnabledProperty = BindableProperty.Create(nameof(IsScrollEnabled), typeof(bool), typeof(CustomScrollView), true);

        public bool IsScrollEnabled { get => (bool)GetValue(IsScrollEnabledProperty); set => SetValue(IsScrollEnabledProperty, value); }
    }

    public class ExpandableEditor : Editor
    {
        /// <summary>
        /// The default is the int literal 0, which matches the int property type.
        /// </summary>
        public static readonly BindableProperty ExtraTopClickableAreaProperty = BindableProperty.Create(nameof(ExtraTopClickableArea), typeof(int), typeof(ExpandableEditor), 0);

        public int ExtraTopClickableArea { get => (int)GetValue(ExtraTopClickableAreaProperty); set => SetValue(ExtraTopClickableAreaProperty, value); }
    }
}

namespace BRINENOR.App.Controls.Effects
{
    /// <summary>
    /// Sizes the thumbs of a range slider; the platform effect does the work.
    /// </summary>
    public class RangeSliderEffect : RoutingEffect
    {
        /// <summary>
        /// The effect is found by the name "BRINENOR.RangeSliderEffect". A platform effect must be
        /// exported under the group BRINENOR and the id RangeSliderEffect, or attaching this effect
        /// does nothing.
        /// </summary>
        public RangeSliderEffect()
            : base("BRINENOR." + nameof(RangeSliderEffect))
        {
        }

        /// <summary>
        /// A plain property, not a bindable one, so it cannot be a binding target and changing it
        /// raises no notification.
        /// </summary>
        public double ThumbSize { get; set; }
    }
}

namespace BRINENOR.App.Controls
{
    /// <summary>
    /// A slider with a lower and an upper thumb; the platform draws it.
    /// </summary>
    public class RangeSlider : View
    {
    }
}
