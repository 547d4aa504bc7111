/*
 * A WPF Button that carries extra per-state appearance values as dependency properties so a
 * control template or style can bind to them: images for the normal, disabled, hover and pressed
 * states, text brushes for hover and pressed, a hand-cursor flag, a text opacity and a rectangle
 * geometry. It adds no event handling or drawing of its own. Each CLR property only forwards to
 * GetValue or SetValue on its field, so values set in XAML, by binding or in code all land in the
 * same dependency property store. Every value stays at its registered default until something sets
 * it.
 */
namespace UICommons.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class CommonButton : System.Windows.Controls.Button
    {
        public CommonButton()
        {
        }


        /// <summary>
        /// Each wrapper's registered name differs from the wrapper name (NormalImage is registered
        /// as Normal_CommonButton_Property), so any lookup of the property by its registered name
        /// needs the longer string.
        /// </summary>
        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(Normal_CommonButton_Property); }
            set { SetValue(Normal_CommonButton_Property, value); }
        }
        public ImageSource DisableImage
        {
            get { return (ImageSource)GetValue(Disable_CommonButton_Property); }
            set { SetValue(Disable_CommonButton_Property, value); }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(Hover_CommonButton_Property); }
            set { SetValue(Hover_CommonButton_Property, value); }
        }
        public ImageSource PressedImage
        {
            get { return (ImageSource)GetValue(Pressed_CommonButton_Property); }
            set { SetValue(Pressed_CommonButton_Property, value); }
        }

        public Brush PressedTbColor
        {
            get { return (Brush)GetValue(PressedTbColor_CommonButton_Property); }
            set { SetValue(PressedTbColor_CommonButton_Property, value); }
        }

        public Brush HoverTbColor
        {
            get { return (Brush)GetValue(HoverTbColor_CommonButton_Property); }
            set { SetValue(HoverTbColor_CommonButton_Property, value); }
        }

        /// <summary>
        /// Defaults to false; the property is registered as bool, so SetValue with a value of
        /// another type throws rather than converting.
        /// </summary>
        public bool HoverHand
        {
            get { return (bool)GetValue(HoverHand_CommonButton_Property); }
            set { SetValue(HoverHand_CommonButton_Property, value); }
        }

        /// <summary>
        /// Defaults to 1.0, fully opaque when used as an opacity; nothing here clamps the value to
        /// the 0 to 1 range.
        /// </summary>
        public double FontOpacity
        {
            get { return (double)GetValue(FontOpacity_CommonButton_Property); }
            set { SetValue(FontOpacity_CommonButton_Property, value); }
        }

        public RectangleGeometry Value
        {
            get { return (RectangleGeometry)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty Normal_CommonButton_Property = DependencyProperty.Register("Normal_CommonButton_Property", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Disable_CommonButton_Property = DependencyProperty.Register("Disable_CommonButton_Property", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Hover_CommonButton_Property = DependencyProperty.Register("Hover_CommonButton_Property", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Pressed_CommonButton_Property = DependencyProperty.Register("Pressed_CommonButton_Property", typeof(ImageSource), typeof(CommonButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PressedTbColor_CommonButton_Property = DependencyProperty.Register("PressedTbColor_CommonButton_Property", typeof(Brush), typeof(CommonButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty HoverTbColor_CommonButton_Property = DependencyProperty.Register("HoverTbColor_CommonButton_Property", typeof(Brush), typeof(CommonButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty HoverHand_CommonButton_Property = DependencyProperty.Register("HoverHand_CommonButton_Property", typeof(bool), typeof(CommonButton), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty FontOpacity_CommonButton_Property = DependencyProperty.Register("FontOpacity_CommonButton_Property", typeof(double), typeof(CommonButton), new FrameworkPropertyMetadata(1.0));

        /// <summary>
        /// Unlike the other fields, this one is registered under the wrapper's own name, Value. Its
        /// default is a single RectangleGeometry created once when the class loads, so every
        /// CommonButton that never sets Value reads that same instance.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
DependencyProperty.Register("Value", typeof(RectangleGeometry), typeof(CommonButton), new PropertyMetadata(new RectangleGeometry()));
    }
}
