/*
 * A WPF ToggleButton that adds per-state images (normal, hover, pressed), hover and pressed text
 * brushes and a Text string as dependency properties for a template or style to bind to. The
 * checked state and click toggling come from ToggleButton itself. This class only stores values,
 * with each CLR property forwarding to GetValue or SetValue. Unlike CommonButton it has no
 * disabled image, hand-cursor flag or opacity.
 */
namespace UICommons.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class CommonToggle : System.Windows.Controls.Primitives.ToggleButton
    {
        public CommonToggle()
        {
        }

        /// <summary>
        /// The image and brush properties are registered under names like
        /// Normal_CommonToggle_Property rather than their wrapper names, and all of them default to
        /// null.
        /// </summary>
        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(Normal_CommonToggle_Property); }
            set { SetValue(Normal_CommonToggle_Property, value); }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(Hover_CommonToggle_Property); }
            set { SetValue(Hover_CommonToggle_Property, value); }
        }
        public ImageSource PressedImage
        {
            get { return (ImageSource)GetValue(Pressed_CommonToggle_Property); }
            set { SetValue(Pressed_CommonToggle_Property, value); }
        }

        public Brush PressedTbColor
        {
            get { return (Brush)GetValue(PressedTbColor_CommonToggle_Property); }
            set { SetValue(PressedTbColor_CommonToggle_Property, value); }
        }

        public Brush HoverTbColor
        {
            get { return (Brush)GetValue(HoverTbColor_CommonToggle_Property); }
            set { SetValue(HoverTbColor_CommonToggle_Property, value); }
        }

        /// <summary>
        /// Backed by the field TextProperty and registered as Text; it is a separate value from the
        /// Content inherited from the base button.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty Normal_CommonToggle_Property = DependencyProperty.Register("Normal_CommonToggle_Property", typeof(ImageSource), typeof(CommonToggle), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Hover_CommonToggle_Property = DependencyProperty.Register("Hover_CommonToggle_Property", typeof(ImageSource), typeof(CommonToggle), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Pressed_CommonToggle_Property = DependencyProperty.Register("Pressed_CommonToggle_Property", typeof(ImageSource), typeof(CommonToggle), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PressedTbColor_CommonToggle_Property = DependencyProperty.Register("PressedTbColor_CommonToggle_Property", typeof(Brush), typeof(CommonToggle), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty HoverTbColor_CommonToggle_Property = DependencyProperty.Register("HoverTbColor_CommonToggle_Property", typeof(Brush), typeof(CommonToggle), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// The default is string.Empty, so reading Text before it is set returns an empty string,
        /// not null.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(CommonToggle), new PropertyMetadata(string.Empty));
    }
}
