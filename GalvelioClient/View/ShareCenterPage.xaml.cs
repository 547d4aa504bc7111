using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using log4net;
using mshtml;
using GalvelioClient.View.Common;
using GalvelioClient.ViewModel.Data;
using VellaLix.Utils;
using VellaLix.Utils.http;

namespace GalvelioClient.View
{
    /// <summary>
    /// ShareCenterPage.xaml 的交互逻辑
    /// </summary>
    public partial class ShareCenterPage : Page
    {
        private static ILog log = LogManager.GetLogger(typeof(ShareCenterPage).Name);
        /// <summary>
        /// The last URL built by OpenShareCenterWebBrowser, or empty. F5 reloads it.
        /// </summary>
        private string urlInShareCenter = string.Empty;
        public ShareCenterPage()
        {
            InitializeComponent();
            Init();
        }
        public void Init()
        {
            myWebBrowser.LoadCompleted += WebBrowser_LoadCompleted;
            myWebBrowser.Navigating += WebBrowser_Navigating;
            // handledEventsToo is true, so F5 reaches the handler even when the browser control
            // has already marked the key as handled.
            myWebBrowser.AddHandler(Button.KeyDownEvent, new RoutedEventHandler(WebBrowser_KeyDown), true);
        }
        public void CleanWebCache()
        {
            WebBrowserHelper.ClearCache();
        }
        public void OpenShareCenterWebBrowser(WebBrowserOverlay mWebBrowserOverlay)
        {
            // Removes all earlier handlers first, so repeated calls do not attach the navigating
            // and key handlers twice.
            Utils.EventHelper.RemoveAllEventHandlers(mWebBrowserOverlay);
            mWebBrowserOverlay.DelegateNavigating += MWebBrowserOverlay_DelegateNavigating;
            mWebBrowserOverlay.DelegateKeyDown += WebBrowser_KeyDown;
            string url = GetShareCenterUrl();
            // Stored before the empty check, so a failed build leaves it empty and F5 does
            // nothing.
            urlInShareCenter = url;
            if (url == string.Empty)
            {
                log.Error("get share center url error !");
                return;
            }
            log.Info("galvelio share center url: " + LogUtil.Base64Log(url));
            try
            {
                mWebBrowserOverlay.Url = url;
                mWebBrowserOverlay.Show();
            }
            catch (Exception e)
            {
                log.Error("web brower navigate error, url: " + LogUtil.Base64Log(url), e);
            }
        }

        private void MWebBrowserOverlay_DelegateNavigating(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // The overlay's navigations go through the same handler, with a null sender.
            WebBrowser_Navigating(null, e);
        }

        private void WebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            log.Info("shareCenter WebBrowser_LoadCompleted");
            // Hides the document scrollbars after each load. The cast assumes an MSHTML document.
            HTMLDocument doc = (HTMLDocument)myWebBrowser.Document;
            doc.documentElement.style.overflow = "hidden";
            doc.body.setAttribute("scroll", "no", 1);
        }

        private void WebBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // obnerex-open links are cancelled and never loaded. Their base64 url= value becomes
            // the share-centre URL, and the player window opens.
            if (e.Uri != null && e.Uri.Scheme != null)
            {
                log.Info("folder operation :" + LogUtil.Base64Log("scheme :" + e.Uri.Scheme + ",Uri:" + e.Uri));
                //截获就绪命令
                if (e.Uri.Scheme.Equals("obnerex-open"))
                {
                    e.Cancel = true;
                    // Takes the url= value from the query and decodes it as base64 UTF-8 text.
                    string operatorStr = StringHandle.AnalysisCommon(e.Uri.Query, "url=");
                    string decodeStr = StringHandle.DecodeBase64(Encoding.UTF8, operatorStr);
                    CallService.GetService().ShareCenterUrl = decodeStr;

                    int customWidth=0;
                    // An empty decoded string is still stored, but no player window opens.
                    if (!string.IsNullOrEmpty(decodeStr))
                    {
                        // Needs 2 to 6 digits before a word boundary. "customWidth=640&x" gives
                        // 640; "customWidth=5" gives no match, so width 0 is passed. Only the
                        // first match is used.
                        Regex reg = new Regex(@"customWidth=[0-9]{2,6}\b");
                        MatchCollection matches = reg.Matches(decodeStr);
                        bool parseFlag = false;
                        if (matches != null && matches.Count > 0)
                        {
                            string matchStr = matches[0]?.Value;
                            matchStr = System.Text.RegularExpressions.Regex.Replace(matchStr, "customWidth=","");
                            if (!string.IsNullOrEmpty(matchStr))
                            {
                                if (int.TryParse(matchStr, out customWidth))
                                {
                                    parseFlag = true;
                                }
                            }
                        }
                        else
                        {
                            parseFlag = false;
                        }
                        
                        if (parseFlag)
                        {
                            AppUIState.getInstance().OpenShareCenterPlayWindow(customWidth);
                        }
                        else
                        {
                            AppUIState.getInstance().OpenShareCenterPlayWindow(0);
                        }
                    }
                }
                
            }
            // Checked on its own, apart from the obnerex-open case above.
            if (e.Uri != null && e.Uri.Scheme!=null && e.Uri.Scheme.Equals("torrera"))
            {
                if (e.Uri.Host.Equals("openbrowser"))
                {
                    e.Cancel = true;
                    string operatorStr = StringHandle.AnalysisCommon(e.Uri.Query, "url=");
                    string decodeStr = StringHandle.DecodeBase64(Encoding.UTF8, operatorStr);
                    Uri targetUri;
                    // Only absolute http or https URLs reach Process.Start, which opens them with
                    // the system default handler.
                    if (Uri.TryCreate(decodeStr, UriKind.Absolute, out targetUri)
                        && (targetUri.Scheme == Uri.UriSchemeHttp || targetUri.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(decodeStr);
                    }
                }
                else if (e.Uri.Host.Equals("log"))
                {
                    e.Cancel = true;
                    // The log command is cancelled, and its query is written in the encoded log
                    // form.
                    if (e.Uri.Query != null)
                    {
                        log.Info("WebBrowser_Navigating:" + LogUtil.Base64Log(e.Uri.Query));
                    }
                }
                
            }
        }

        private string GetShareCenterUrl()
        {
            // The template's {0} receives the query parameters. For example, "x?{0}" becomes
            // "x?random=4821&locale=…&userInEnterprise=false". The random value lies between 1000
            // and 9998, since Next excludes its upper bound.
            if (CallService.GetService().Html5Urls.shareCenterUrl.Length > 0)
            {
                Random ran = new Random();
                int RandKey = ran.Next(1000, 9999);

                //locale=zh-CN&userInEnterprise=true
                string shareCenterRestParam = "random=" + RandKey
                    + "&locale=" + Utils.AppUtils.sH5Locale
                    + "&userInEnterprise=" + (AccountService.GetService().UserInEnterprise ? "true" : "false");
                if (Utils.AppUIManager.IsCustomApp())
                {
                    // Custom app builds append extra share parameters to the query.
                    shareCenterRestParam += Utils.AppUIManager.GetManager().VideoPublicShareParam;
                }
                return string.Format(CallService.GetService().Html5Urls.shareCenterUrl, shareCenterRestParam );
            }
            else
            {
                return string.Empty;
            }
        }
        private void WebBrowser_KeyDown(object sender, RoutedEventArgs e)
        {
            try
            {
                // A cast failure, such as an event that is not a KeyEventArgs or a sender that is
                // not a WebBrowser, lands in the catch below and is logged as a navigate error.
                KeyEventArgs ke = (KeyEventArgs)e;
                if (ke.Key == Key.F5)
                {
                    WebBrowserHelper.ClearCache();
                    if (!string.IsNullOrEmpty(urlInShareCenter))
                    {
                        // F5 clears the cache and reloads the stored URL with the extra request
                        // headers, in the browser the key was pressed in.
                        WebBrowser browser = (WebBrowser)sender;
                        // The zoom invoker is added again before the new navigation.
                        WebBrowserZoomInvoker.AddZoomInvoker(browser);
                        browser.Navigate(urlInShareCenter, "",null, HttpRequest.GetAdditionalHeaders());
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("web brower navigate error in refreash, url: " + LogUtil.Base64Log(urlInShareCenter), ex);
            }

        }
    }
}
