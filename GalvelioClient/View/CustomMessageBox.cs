using System.Windows;

namespace GalvelioClient.View
{
    public class CustomMessageBox
    {
        /// <summary>
        /// Shows the message over the window that holds the element.
        /// </summary>
        public static void Show(string title, string content, FrameworkElement element)
        {
            MessageBox.Show(Window.GetWindow(element), content, title);
        }
    }
}
