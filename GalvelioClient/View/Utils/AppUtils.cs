using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

namespace GalvelioClient.View.Utils
{
    public class AppUtils
    {
        /// <summary>
        /// The locale the HTML5 pages are asked for.
        /// </summary>
        public static string sH5Locale = "zh-CN";

        /// <summary>
        /// Every element of type T named childName below parent in the visual tree.
        /// </summary>
        public static List<T> FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            var found = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T element = child as T;
                if (element != null && element.Name == childName)
                {
                    found.Add(element);
                }
                found.AddRange(FindChild<T>(child, childName));
            }
            return found;
        }

        /// <summary>
        /// The screen's scale: 1.0 at 96 DPI, 1.5 at 144.
        /// </summary>
        public static double GetSystemScale()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX / 96.0;
            }
        }

        /// <summary>
        /// Milliseconds since the Unix epoch.
        /// </summary>
        public static long ConvertToUnixTimestamp(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }
    }
}
