/*
 * A WPF Button that holds an image for each state (normal, disabled, hover, pressed), a background
 * brush for the disabled, hover and pressed states, and the stretch mode for the image, all as
 * dependency properties for a template to bind to. Here the registered names match the wrapper
 * names, so a lookup by either name finds the property. The three state background getters fall
 * back to the button's own Background: when their stored value is null, they copy Background into
 * the property and return it.
 */
namespace UICommons.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ImageButton : System.Windows.Controls.Button
    {
        public ImageButton()
        {
        }

        /// <summary>
        /// Defaults to Stretch.Fill, which scales the image to fill the whole box without keeping
        /// its aspect ratio.
        /// </summary>
        public Stretch ImageStretch
        {
            get { return (Stretch)GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }
        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(Normal_ImageButton_Property); }
            set { SetValue(Normal_ImageButton_Property, value); }
        }
        public ImageSource DisableImage
        {
            get { return (ImageSource)GetValue(Disable_ImageButton_Property); }
            set { SetValue(Disable_ImageButton_Property, value); }
        }
        /// <summary>
        /// The fallback runs only when this getter is called. A binding to DisableBackground reads
        /// the dependency property directly and sees the stored value, possibly null, until some
        /// code has read this property once.
        /// </summary>
        public Brush DisableBackground
        {
            get
            {
                var res = (Brush)GetValue(Disable_Background_Property);
                if (res == null)
                {
                    SetValue(Disable_Background_Property, Background);
                    res = Background;
                }
                return res;
            }
            set { SetValue(Disable_Background_Property, value); }
        }
        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(Hover_ImageButton_Property); }
            set { SetValue(Hover_ImageButton_Property, value); }
        }
        /// <summary>
        /// The copy is a snapshot. For example, with Background red and HoverBackground unset, the
        /// first read stores red as a local value; if Background later becomes blue,
        /// HoverBackground stays red.
        /// </summary>
        public Brush HoverBackground
        {
            get
            {
                var res = (Brush)GetValue(Hover_Background_Property);
                if (res == null)
                {
                    SetValue(Hover_Background_Property, Background);
                    res = Background;
                }
                return res;
            }
            set { SetValue(Hover_Background_Property, value); }
        }
        public ImageSource PressedImage
        {
            get { return (ImageSource)GetValue(Pressed_ImageButton_Property); }
            set { SetValue(Pressed_ImageButton_Property, value); }
        }
        /// <summary>
        /// Same fallback as DisableBackground and HoverBackground; once a non-null value is stored,
        /// either here or by a caller, it is returned unchanged.
        /// </summary>
        public Brush PressedBackground
        {
            get
            {
                var res = (Brush)GetValue(Pressed_Background_Property);
                if (res == null)
                {
                    SetValue(Pressed_Background_Property, Background);
                    res = Background;
                }
                return res;
            }
            set { SetValue(Pressed_Background_Property, value); }
        }
        public static readonly DependencyProperty ImageStretchProperty =
                    DependencyProperty.Register("ImageStretch",
                                                typeof(Stretch),
                                                typeof(ImageButton),
                                                new FrameworkPropertyMetadata(Stretch.Fill));
        public static readonly DependencyProperty Normal_ImageButton_Property = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Disable_ImageButton_Property = DependencyProperty.Register("DisableImage", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// The three background properties take their default from BackgroundProperty's default
        /// metadata, so when that default is null the getters' fallback applies to a fresh button.
        /// </summary>
        public static readonly DependencyProperty Disable_Background_Property = DependencyProperty.Register("DisableBackground", typeof(Brush), typeof(ImageButton), new FrameworkPropertyMetadata(BackgroundProperty.DefaultMetadata.DefaultValue));
        public static readonly DependencyProperty Hover_ImageButton_Property = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Hover_Background_Property = DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(ImageButton), new FrameworkPropertyMetadata(BackgroundProperty.DefaultMetadata.DefaultValue));
        public static readonly DependencyProperty Pressed_ImageButton_Property = DependencyProperty.Register("PressedImage", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty Pressed_Background_Property = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(ImageButton), new FrameworkPropertyMetadata(BackgroundProperty.DefaultMetadata.DefaultValue));
    }
}
