/*
 * Extends Picker with bindable properties for a border, a background fill, padding and an icon
 * (text, color, size and alignment). Each property only stores its value through
 * GetValue/SetValue, so the class itself does not draw anything. Because they are bindable, they
 * can be set from XAML, styles or data bindings, and any code that renders the control can read
 * them.
 */
using Xamarin.Forms;

namespace DorreRio.Controls
{
    public class IconPicker : Picker
    {
        /// <summary>
        /// Negative marker that IconSize starts at. A size of zero or more can therefore be told
        /// apart from the case where no size has been assigned.
        /// </summary>
        public const double AutoSize = -1;

        /// <summary>
        /// Border width in whole units, starting at 0. The border radius below starts at 0f, so an
        /// unstyled picker begins with no border width and square corners.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(IconPicker), default(int));

        public int BorderWidth
        {
            get => (int)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(float), typeof(IconPicker), default(float));

        public float BorderRadius
        {
            get => (float)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        /// <summary>
        /// BorderColor and BackgroundFill both default to the same hex color, so until one of them
        /// is changed the border does not stand out from the fill.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(IconPicker), Color.FromHex("#e4e6e9"));

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public static readonly BindableProperty BackgroundFillProperty =
            BindableProperty.Create(nameof(BackgroundFill), typeof(Color), typeof(IconPicker), Color.FromHex("#e4e6e9"));

        public Color BackgroundFill
        {
            get => (Color)GetValue(BackgroundFillProperty);
            set => SetValue(BackgroundFillProperty, value);
        }

        /// <summary>
        /// Padding is stored as a Thickness with null passed as the default.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(IconPicker), null);

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        /// <summary>
        /// The icon alignment starts as IconAlignment.Left when nothing else is set.
        /// </summary>
        public static readonly BindableProperty IconAlignmentProperty =
            BindableProperty.Create(nameof(IconAlignment), typeof(IconAlignment), typeof(IconPicker), IconAlignment.Left);

        public IconAlignment IconAlignment
        {
            get => (IconAlignment)GetValue(IconAlignmentProperty);
            set => SetValue(IconAlignmentProperty, value);
        }

        /// <summary>
        /// Icon text, with no value until one is assigned.
        /// </summary>
        public static BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconPicker), null);

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// IconColor starts as default(Color).
        /// </summary>
        public static BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconPicker), default(Color));

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        /// <summary>
        /// Starts at AutoSize (-1) rather than at any real size.
        /// </summary>
        public static BindableProperty IconSizeProperty =
            BindableProperty.Create(nameof(IconSize), typeof(double), typeof(IconPicker), AutoSize);

        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }
    }
}
