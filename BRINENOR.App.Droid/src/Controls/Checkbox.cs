/*
 * Holds, as bindable properties, what is needed to draw a check box: an image for each state, the
 * padding around it, the checked state and whether it acts as a radio button. The class itself
 * draws nothing.
 */
using Xamarin.Forms;

namespace BRINENOR.App.Droid.Controls
{
    /// <summary>
    /// A check box (or radio button) drawn with a checked and an unchecked image.
    /// </summary>
    public class Checkbox : View
    {
        /// <summary>
        /// No default value is given, so both images are null until they are set.
        /// </summary>
        public static readonly BindableProperty CheckedSourceProperty = BindableProperty.Create(nameof(CheckedSource), typeof(ImageSource), typeof(Checkbox));
        public static readonly BindableProperty UncheckedSourceProperty = BindableProperty.Create(nameof(UncheckedSource), typeof(ImageSource), typeof(Checkbox));
        /// <summary>
        /// The default must stay the double literal 0.0, because a default whose type differs from
        /// the property's type is rejected when the property is created.
        /// </summary>
        public static readonly BindableProperty ImagePaddingProperty = BindableProperty.Create(nameof(ImagePadding), typeof(double), typeof(Checkbox), 0.0);
        /// <summary>
        /// TwoWay, so a change to Checked on the view also updates a bound source property. The
        /// other properties here use the default binding mode.
        /// </summary>
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsRadioButtonProperty = BindableProperty.Create(nameof(IsRadioButton), typeof(bool), typeof(Checkbox), false);

        public ImageSource CheckedSource { get => (ImageSource)GetValue(CheckedSourceProperty); set => SetValue(CheckedSourceProperty, value); }
        public ImageSource UncheckedSource { get => (ImageSource)GetValue(UncheckedSourceProperty); set => SetValue(UncheckedSourceProperty, value); }
        public double ImagePadding { get => (double)GetValue(ImagePaddingProperty); set => SetValue(ImagePaddingProperty, value); }
        public bool Checked { get => (bool)GetValue(CheckedProperty); set => SetValue(CheckedProperty, value); }
        public bool IsRadioButton { get => (bool)GetValue(IsRadioButtonProperty); set => SetValue(IsRadioButtonProperty, value); }
    }
}
