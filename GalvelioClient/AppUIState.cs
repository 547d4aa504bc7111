using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalvelioClient.Service;
using GalvelioClient.View.PopupWindows;
using GalvelioClient.View.Common;
using GalvelioClient.ViewModel.Data;
using log4net;
using VellaLix.Module.RestAPI;
using VellaLix.Service;
using VellaLix.Service.RestAPI;
using VellaLix.Service.Types;
using VellaLix.Utils.http;

namespace GalvelioClient
{
    /// <summary>
    /// What the screens share: the page shown, the kind of the next call, the user's meeting room
    /// and the main window; it places calls.
    /// </summary>
    public class AppUIState
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AppUIState).Name);
        private static readonly Lazy<AppUIState> Lazy = new Lazy<AppUIState>(() => new AppUIState());

        /// <summary>
        /// Whether the call being prepared shares only content.
        /// </summary>
        private bool pendingContentOnly;

        public static AppUIState getInstance()
        {
            return Lazy.Value;
        }

        private AppUIState()
        {
            GalvelioServiceFactory.getGalvelioService().CallUrlInfoResult += onCallUrlInfo;
        }

        public MainWindowRoute MainWindowLabel { get; set; }
        public ConfPageRoute ConfPageLabel { get; set; }
        public SetPageRoute SetPageLabel { get; set; }

        public UIDialType CallType { get; set; } = UIDialType.AudioVideo;
        public UICallSessionMode CallSessionMode { get; set; }
        public bool mAnonymousCall;
        public bool IsScheduledMeetingControl { get; set; }

        /// <summary>
        /// The signed-in user's own meeting room; empty until sign-in.
        /// </summary>
        public CloudMeetingRoom CloudMeetingRoom { get; set; } = new CloudMeetingRoom();

        public DBAddressInfo AddressInfo
        {
            get { return DatabaseService.GetService().AddressInfo; }
        }

        public Window MainControlWindow { get; set; }

        public Dispatcher AppDispatcher
        {
            get { return Application.Current.Dispatcher; }
        }

        /// <summary>
        /// The language of server error messages, as LanguageService last chose it.
        /// </summary>
        public string ErrorLanguage { get; private set; }

        public void UpdateViewModelData(string errorLanguage)
        {
            ErrorLanguage = errorLanguage;
        }

        /// <summary>
        /// Resolves the number on the server and, when it is known, calls it with the mute state
        /// of the next call; a content-only call shares the screen. The number is URL-encoded here
        /// unless the caller already did.
        /// </summary>
        public void PrepareToMakeCall(string number, bool isNeedUrlEncode = true, bool isContentOnly = false)
        {
            log.Info("PrepareToMakeCall, callType:" + CallType + ", contentOnly:" + isContentOnly);
            pendingContentOnly = isContentOnly;
            GalvelioServiceFactory.getGalvelioService().restGetCallUrlInfo(number, isNeedUrlEncode);
        }

        private void onCallUrlInfo(RxHttpResult<CallUrlInfoResponse> result)
        {
            if (!result.IsNoError())
            {
                log.Warn("number not resolved: " + result.Error);
                AppDispatcher.BeginInvoke(new Action(() => new PopupNotify().SetParameter(result.Error, MainControlWindow)));
                return;
            }
            var service = GalvelioServiceFactory.getGalvelioService();
            service.MakeCall(result.Data.callUrl, pendingContentOnly, CallService.GetService().InCallMicMute, CallService.GetService().InCallVideoMute);
            service.restSetCallHistory(new CallHistory { number = result.Data.number, displayName = result.Data.displayName });
        }

        /// <summary>
        /// Opens the share-centre player on CallService.ShareCenterUrl, width wide (0: its default
        /// width).
        /// </summary>
        public void OpenShareCenterPlayWindow(int width)
        {
            var browser = new WebBrowser();
            var player = new Window { Owner = MainControlWindow, Content = browser };
            if (width > 0)
            {
                player.Width = width;
            }
            player.Show();
            WebBrowserZoomInvoker.AddZoomInvoker(browser);
            browser.Navigate(CallService.GetService().ShareCenterUrl, string.Empty, null, HttpRequest.GetAdditionalHeaders());
        }
    }
}
