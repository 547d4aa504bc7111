namespace UICommons.Base
{
    using System.Windows;

    /// <summary>
    /// Base of the pop-up windows: a fixed-size window centred on its owner, kept out of the
    /// taskbar.
    /// </summary>
    public class OWindow : Window
    {
        public OWindow()
        {
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
