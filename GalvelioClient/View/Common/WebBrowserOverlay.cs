using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using GalvelioClient.View.Utils;
using VellaLix.Utils.http;

namespace GalvelioClient.View.Common
{
    /// <summary>
    /// A web browser kept over an element of its owner; setting Url opens the page with the
    /// headers the REST requests carry, and the browser's navigations are passed on.
    /// </summary>
    public class WebBrowserOverlay : WindowOverlay
    {
        private readonly WebBrowser browser = new WebBrowser();
        private string url;

        public event Action<NavigatingCancelEventArgs> DelegateNavigating;

        /// <summary>
        /// The browser's key presses, those it handled itself included; the sender is the browser.
        /// </summary>
        public event KeyEventHandler DelegateKeyDown;

        public WebBrowserOverlay(FrameworkElement placementTarget, Window owner) : base(placementTarget, owner)
        {
            CameraBorder.Child = browser;
            browser.Navigating += (s, e) => DelegateNavigating?.Invoke(e);
            browser.AddHandler(KeyDownEvent, new KeyEventHandler((s, e) => DelegateKeyDown?.Invoke(s, e)), true);
        }

        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                WebBrowserZoomInvoker.AddZoomInvoker(browser);
                browser.Navigate(value, string.Empty, null, HttpRequest.GetAdditionalHeaders());
            }
        }
    }
}
