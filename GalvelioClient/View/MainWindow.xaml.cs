/*
 * Hosts the signed-in user's main window, which stays hidden until the sign-in answer arrives.
 * Service events come from other threads, so the constructor forwards each one through the
 * window's Dispatcher to the page that handles it. Every navigation goes through ShowPage, which
 * swaps the frame's content and route labels. The buttons run a page's start-up call only when
 * ShowPage reports a real change, so clicking the page already shown does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalvelioClient.View.Common;
using GalvelioClient.View.MainWindows;
using GalvelioClient.View.PopupWindows;
using GalvelioClient.ViewModel;
using GalvelioClient.ViewModel.Data;
using VellaLix.Module.RestAPI;
using VellaLix.Service;
using VellaLix.Service.RestAPI;

namespace GalvelioClient.View
{
    /// <summary>
    /// The main window: the signed-in user, and the five pages, one shown at a time. Showing a page
    /// sets the route labels and starts it; leaving the video page stops its camera.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainWindowViewModel viewModel = new MainWindowViewModel();
        private readonly WebBrowserJoinConference joinPage = new WebBrowserJoinConference();
        private readonly WebBrowserShareScreen shareScreenPage = new WebBrowserShareScreen();
        private readonly WebBrowserLaunchNativeConfPage meetingRoomPage = new WebBrowserLaunchNativeConfPage();
        private readonly SettingsVideoSetPage videoPage = new SettingsVideoSetPage();
        private readonly ShareCenterPage shareCenterPage = new ShareCenterPage();
        private WebBrowserOverlay shareCenterOverlay;
        private Page shownPage;

        public MainWindow()
        {
            InitializeComponent();
            DataContext = viewModel;
            AppUIState.getInstance().MainControlWindow = this;

            var service = GalvelioServiceFactory.getGalvelioService();
            service.LoginResult += result => Dispatcher.BeginInvoke(new Action(() => OnLogin(result)));
            service.MediaDeviceChanged += (type, evt) => Dispatcher.BeginInvoke(new Action(() => videoPage.onMediaDeviceChanged(type, evt)));
            service.CallHistoryResult += result => Dispatcher.BeginInvoke(new Action(() => shareScreenPage.onUpdateCallhistory(result.Data)));

            // Declared before it is assigned so the handler can unsubscribe itself;
            // OnLocationChanged then runs only on the share-screen page's first Loaded, not each
            // time it is shown again.
            RoutedEventHandler firstShown = null;
            firstShown = (s, e) =>
            {
                shareScreenPage.Loaded -= firstShown;
                shareScreenPage.OnLocationChanged();
            };
            shareScreenPage.Loaded += firstShown;
        }

        /// <summary>
        /// Shows the window with the join page, and hands the signed-in user to the screens.
        /// </summary>
        private void OnLogin(RxHttpResult<LoginResponse> result)
        {
            Show();
            // The join page is shown before the error check, so the window has a page even when
            // sign-in failed; in that case the popup appears and the user data below is never set.
            ShowPage(joinPage, MainWindowRoute.ConferencesPage, ConfPageRoute.ConfAddPage);
            if (!result.IsNoError())
            {
                new PopupNotify().SetParameter(result.Error, this);
                return;
            }
            AppUIState.getInstance().CloudMeetingRoom = result.Data.cloudMeetingRoom ?? new CloudMeetingRoom();
            // The default mic and camera mute for calls comes from the local settings stored for
            // this user's indentity.
            var defaults = StringDbManager.GetInstance().GetLocalAppSetting(result.Data.indentity).DefaultMicCameraConfig;
            CallService.GetService().InCallMicMute = defaults.IsSettingDisableMic;
            CallService.GetService().InCallVideoMute = defaults.IsSettingDisableCamera;
            viewModel.onUserProfileChanged(result.Data.userProfile);
            videoPage.onUserProfileChanged(result.Data.userProfile);
        }

        /// <summary>
        /// Shows the page unless it is shown already; false then.
        /// </summary>
        private bool ShowPage(Page page, MainWindowRoute route, ConfPageRoute confRoute)
        {
            // Returning false here is what keeps the callers from running a page's Init twice.
            if (shownPage == page)
            {
                return false;
            }
            // Checked before shownPage changes, since afterwards the old page is no longer known.
            if (shownPage == videoPage)
            {
                videoPage.Uninit();
            }
            // The share-center overlay belongs to that page alone, so any page change closes it;
            // the share-center button makes a new one after ShowPage.
            shareCenterOverlay?.Close();
            shareCenterOverlay = null;
            AppUIState.getInstance().MainWindowLabel = route;
            AppUIState.getInstance().ConfPageLabel = confRoute;
            PageFrame.Content = shownPage = page;
            return true;
        }

        private void JoinButton_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(joinPage, MainWindowRoute.ConferencesPage, ConfPageRoute.ConfAddPage);
        }

        private void ShareScreenButton_Click(object sender, RoutedEventArgs e)
        {
            if (ShowPage(shareScreenPage, MainWindowRoute.ConferencesPage, ConfPageRoute.ConfShareScreen))
            {
                shareScreenPage.Init();
            }
        }

        private void MeetingRoomButton_Click(object sender, RoutedEventArgs e)
        {
            if (ShowPage(meetingRoomPage, MainWindowRoute.ConferencesPage, ConfPageRoute.ConfMeetingRoom))
            {
                meetingRoomPage.Init();
            }
        }

        private void VideoButton_Click(object sender, RoutedEventArgs e)
        {
            // The settings and share-center pages keep the current conference label rather than
            // setting their own.
            if (ShowPage(videoPage, MainWindowRoute.SettingsPage, AppUIState.getInstance().ConfPageLabel))
            {
                AppUIState.getInstance().SetPageLabel = SetPageRoute.SetVideoPage;
                videoPage.Init();
            }
        }

        private void ShareCenterButton_Click(object sender, RoutedEventArgs e)
        {
            if (ShowPage(shareCenterPage, MainWindowRoute.ShareCenterPage, AppUIState.getInstance().ConfPageLabel))
            {
                // The overlay is given the frame and this window, then passed to the page, which
                // opens the share center in it.
                shareCenterOverlay = new WebBrowserOverlay(PageFrame, this);
                shareCenterPage.OpenShareCenterWebBrowser(shareCenterOverlay);
            }
        }
    }
}
