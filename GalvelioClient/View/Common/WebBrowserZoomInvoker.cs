/*
 * Sets the zoom of a WPF WebBrowser's pages to the display scale by calling ExecWB on the
 * browser's ActiveX object after every completed load.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Navigation;
using GalvelioClient.View.Utils;

namespace GalvelioClient.View.Common
{
    /// <summary>
    /// Zooms a web browser's pages to the screen's scale once they have loaded.
    /// </summary>
    public class WebBrowserZoomInvoker
    {
        private const int OLECMDID_OPTICAL_ZOOM = 63;
        private const int OLECMDEXECOPT_DONTPROMPTUSER = 2;

        public static void AddZoomInvoker(WebBrowser browser)
        {
            // Removing first keeps a single subscription when the same browser is passed twice.
            browser.LoadCompleted -= Zoom;
            browser.LoadCompleted += Zoom;
        }

        private static void Zoom(object sender, NavigationEventArgs e)
        {
            object activeX = typeof(WebBrowser).GetProperty("ActiveXInstance", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sender, null);
            // The percent is truncated to a whole number: a scale of 1.25 gives 125, and 1.5 gives
            // 150.
            int percent = (int)(AppUtils.GetSystemScale() * 100);
            activeX.GetType().InvokeMember("ExecWB", BindingFlags.InvokeMethod, null, activeX,
                new object[] { OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT_DONTPROMPTUSER, percent, IntPtr.Zero });
        }
    }
}
