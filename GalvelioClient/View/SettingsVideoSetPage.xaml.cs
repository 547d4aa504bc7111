/*
 * Runs the camera settings page: it lists video capture devices, picks one on the secondary
 * capture ordinal, shows a live preview, and saves the flip and camera-off choices. The
 * constructor and the device checks refresh the shared videoInDeviceList and set
 * CallService.NoCameraAvailable. Init rebuilds the combo box while isInitSelectChanged is true,
 * starts the chosen camera and takes its video element. Page_Loaded places that element in a
 * WindowOverlay over LocalCameraBd, and Uninit closes the overlay and stops the camera. Device
 * events pick a device in this order: the stored id, then the history id, then the first device.
 */
using System;
using GalvelioClient.ViewModel;
using System.Windows;
using System.Windows.Controls;
using log4net;
using GalvelioClient.ViewModel.Data;
using VellaLix.Utils;
using VellaLix.Service;
using WinXYSDK;
using VellaLix.Utils.Common;
using GalvelioClient.Service;

namespace GalvelioClient.View
{
    /// <summary>
    /// SettingsVideoSetPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsVideoSetPage : Page
    {
        private static ILog log = LogManager.GetLogger(typeof(SettingsVideoSetPage).Name);
        /// <summary>
        /// Cached device array, refreshed by InitCameraStatus, Init and InitVideoInDeviceList.
        /// Combo box item i is built from entry i, and the selection handler indexes this array on
        /// that basis.
        /// </summary>
        private MediaDevInfoManaged[] videoInDeviceList = null;
        /// <summary>
        /// True while the combo box is rebuilt by code, so the SelectionChanged events this raises
        /// do not choose a device, start the camera or overwrite the stored ids.
        /// </summary>
        private bool isInitSelectChanged = true;
        /// <summary>
        /// Per-identity local settings, loaded in Init and changed in place by the two checkbox
        /// handlers, which then write the object back.
        /// </summary>
        private VellaLix.Service.Types.LocalAppSetting localAppSetting;
        /// <summary>
        /// Top-level overlay window placed over LocalCameraBd. Its CameraBorder hosts the preview
        /// element.
        /// </summary>
        private Utils.WindowOverlay windowOverlay = null;
        /// <summary>
        /// Preview element for the secondary capture ordinal, taken in Init and hosted by the
        /// overlay in Page_Loaded. It is null when the service is null or no device exists.
        /// </summary>
        private FrameworkElement videoElement = null;

        public SettingsVideoSetPage()
        {
            InitializeComponent();
            InitCameraStatus();
        }
        private void InitCameraStatus()
        {
            // Empty array means no camera. This also drives the global NoCameraAvailable flag used
            // outside this page.
            videoInDeviceList = VideoService.GetService().GetVideoCaptureDevList();
            log.Info($"videoInDeviceList:{JsonUtil.toJson(videoInDeviceList)}");
            CallService.GetService().NoCameraAvailable = videoInDeviceList.Length == 0;
        }

        public void Init()
        {

            // The guard must wrap the rebuild: Items.Clear and the SelectedIndex assignments each
            // raise SelectionChanged.
            isInitSelectChanged = true;
            InitVideoInDeviceList();
            isInitSelectChanged = false;
            LocalCameraBd.Child = null;

            // InitVideoInDeviceList may already have copied the history id into
            // AppSettingsInfo.videoInID, so the id read below reflects that choice.
            videoInDeviceList = VideoService.GetService().GetVideoCaptureDevList();
            if (videoInDeviceList.Length == 0)
            {
                // With no device, the border shows the placeholder image resource in place of a
                // preview.
                Image img = new Image();
                img.Source = (Application.Current.FindResource("imgLayoutItemBG") as System.Windows.Media.Imaging.BitmapImage);
                LocalCameraBd.Child = img;
            }
            else
            {
                log.Info($"---Init else---");
                ChooseDevParamManaged param = new ChooseDevParamManaged();
                param.devType = MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN;
                param.symbolicLink = DatabaseService.GetService().AppSettingsInfo.videoInID;
                param.vidCapOrdinal = VideoCaptureOrdinalManaged.VID_CAP_SECONDARY;

                GalvelioServiceFactory.getGalvelioService()?.ChooseMediaDev(param);
                GalvelioServiceFactory.getGalvelioService()?.StartCamera(parameter: VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);
                videoElement = GalvelioServiceFactory.getGalvelioService()?.getVideoElement4Camera(VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);

                // A WPF element can have only one parent, so the element is detached from its
                // current Border before Page_Loaded re-hosts it. The cast assumes the parent is a
                // Border.
                if (videoElement?.Parent != null)
                {
                    ((Border)videoElement.Parent).Child = null;
                }
            }

            //加载本地视频的设置
            localAppSetting =
                StringDbManager.GetInstance().GetLocalAppSetting(AccountService.GetService().LoginResponse?.indentity);
            // Settings are keyed by the login identity, which is null when there is no login
            // response.
            CallDefaultVideoCb.IsChecked = localAppSetting.DefaultMicCameraConfig.IsSettingDisableCamera;

            VideoImageCB.IsChecked = localAppSetting.DefaultMicCameraConfig.LocalVideoPreviewFlipping;
            // The stored flip is applied to the preview straight away. A null checkbox state
            // counts as not flipped.
            GalvelioServiceFactory.getGalvelioService()
                ?.SetLocalPreviewFlipping(VideoCaptureOrdinalManaged.VID_CAP_SECONDARY,
                    VideoImageCB.IsChecked ?? false);
        }

        /// <summary>
        /// The element is taken out of the overlay before it closes, so it has no parent when it is
        /// hosted again.
        /// </summary>
        public void Uninit()
        {
            if (null != windowOverlay)
            {
                windowOverlay.CameraBorder.Child = null;
                windowOverlay.Close();
            }

            GalvelioServiceFactory.getGalvelioService()?.StopCamera(VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);
            LocalCameraBd.Child = null;


        }

        /// <summary>
        /// The profile itself is not used. Any profile change only re-checks the selected camera.
        /// </summary>
        public void onUserProfileChanged(VellaLix.Module.RestAPI.UserProfile profile)
        {
            CheckVideoInDevice();
        }

        /// <summary>
        /// On MEDIA_DEV_CHANGED the device is re-chosen and saved. The combo box is rebuilt under
        /// the guard for every video-in event.
        /// </summary>
        public void onMediaDeviceChanged(MediaDevTypeManaged type, MediaDevEventManaged evt)
        {
            log.Info("onMediaDeviceChanged type: " + type.ToString() + ", evt:" + evt.ToString());
            if (type == MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN)
            {
                if (evt == MediaDevEventManaged.MEDIA_DEV_CHANGED)
                {
                    CheckVideoInDevice();
                    SetAppSettingsInfo();
                }
                isInitSelectChanged = true;
                InitVideoInDeviceList();
                isInitSelectChanged = false;
            }

        }

        /// <summary>
        /// Chooses a device with fallback and saves the choice. Example: devices [A, B], stored id
        /// C, history id B gives B, and B is copied into AppSettingsInfo. If neither id matches, A
        /// is chosen. An empty list chooses nothing.
        /// </summary>
        private void CheckVideoInDevice()
        {
            InitCameraStatus();
            int pos = 0;
            bool isDevice = false;
            ChooseDevParamManaged param = new ChooseDevParamManaged();
            isDevice = false;
            if (videoInDeviceList.Length != 0)
            {
                for (pos = 0; pos < videoInDeviceList.Length; pos++)
                {
                    
                    if (videoInDeviceList[pos].symbolicLink.Equals(DatabaseService.GetService().AppSettingsInfo.videoInID))
                    {
                        
                        isDevice = true;
                        param.devType = MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN;
                        param.symbolicLink = videoInDeviceList[pos].symbolicLink;
                        param.vidCapOrdinal = VideoCaptureOrdinalManaged.VID_CAP_SECONDARY;
                        GalvelioServiceFactory.getGalvelioService()?.ChooseMediaDev(param);
                        // The camera starts only while the UI is on the settings video page. In
                        // other cases the device is only selected.
                        if (AppUIState.getInstance().MainWindowLabel ==MainWindowRoute.SettingsPage&& AppUIState.getInstance().SetPageLabel==SetPageRoute.SetVideoPage)
                             GalvelioServiceFactory.getGalvelioService()?.StartCamera(parameter: VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);
 
                        break;
                    }
                    
                }
                if (!isDevice)
                {
                    for (int i = 0; i < videoInDeviceList.Length; i++)
                    {
                        
                        if (videoInDeviceList[i].symbolicLink.Equals(DatabaseService.GetService().AppsettingsHistory.videoInID))
                        {
                            
                            isDevice = true;
                            param.devType = MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN;
                            param.symbolicLink = videoInDeviceList[i].symbolicLink;
                            param.vidCapOrdinal = VideoCaptureOrdinalManaged.VID_CAP_SECONDARY;
                            GalvelioServiceFactory.getGalvelioService()?.ChooseMediaDev(param);
                            if (AppUIState.getInstance().MainWindowLabel ==MainWindowRoute.SettingsPage&& AppUIState.getInstance().SetPageLabel==SetPageRoute.SetVideoPage)
                                 GalvelioServiceFactory.getGalvelioService()?.StartCamera(parameter: VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);
 
                            // The history id becomes the current id, so later lookups match it
                            // directly.
                            DatabaseService.GetService().AppSettingsInfo.videoInID = DatabaseService.GetService().AppsettingsHistory.videoInID;
                            SetAppSettingsInfo();
                            break;
                        }
                    }
                }
                if (!isDevice)
                {
                    // Last fallback: the first device becomes the current id and is saved.
                    DatabaseService.GetService().AppSettingsInfo.videoInID = videoInDeviceList[0].symbolicLink;
                    param.devType = MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN;
                    param.symbolicLink = videoInDeviceList[0].symbolicLink;
                    param.vidCapOrdinal = VideoCaptureOrdinalManaged.VID_CAP_SECONDARY;
                    GalvelioServiceFactory.getGalvelioService()?.ChooseMediaDev(param);
                    if (AppUIState.getInstance().MainWindowLabel ==MainWindowRoute.SettingsPage&& AppUIState.getInstance().SetPageLabel==SetPageRoute.SetVideoPage)
                         GalvelioServiceFactory.getGalvelioService()?.StartCamera(parameter: VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);
 
                    SetAppSettingsInfo();
                }
            }
        }


        /// <summary>
        /// Fills the combo box from a fresh device list. It selects the stored id's index, then the
        /// history id's index, and otherwise index 0. Only a history match writes to and saves
        /// AppSettingsInfo; the index-0 default is not stored.
        /// </summary>
        private void InitVideoInDeviceList()
        {
            videoDeviceComboBox.Items.Clear();
            videoInDeviceList = VideoService.GetService().GetVideoCaptureDevList();
            // With no devices the combo box stays empty and no index is selected.
            if (videoInDeviceList.Length == 0)
            {
                log.Info("InitAudioInDeviceList videoInDeviceList is null");
                return;
            }
            int pos = 0;
            for (pos = 0; pos < videoInDeviceList.Length; pos++)
            {
                videoDeviceComboBox.Items.Add(new CameraListItem(videoInDeviceList[pos]));
            }
            if (pos >= 0)
            {
                // Default selection, replaced if an id matches below.
                videoDeviceComboBox.SelectedIndex = 0;
                //find the device has selected
                for (pos = 0; pos < videoInDeviceList.Length; pos++)
                {
                    if (videoInDeviceList[pos].symbolicLink.Equals(DatabaseService.GetService().AppSettingsInfo.videoInID))
                    {
                        videoDeviceComboBox.SelectedIndex = pos;
                        return;
                    }
                }
                for (int i = 0; i < videoInDeviceList.Length; i++)
                {
                    
                    if (videoInDeviceList[i].symbolicLink.Equals(DatabaseService.GetService().AppsettingsHistory.videoInID))
                    {
                        videoDeviceComboBox.SelectedIndex = i;
                        DatabaseService.GetService().AppSettingsInfo.videoInID = DatabaseService.GetService().AppsettingsHistory.videoInID;
                        SetAppSettingsInfo();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a user's choice. The current id moves to history before being overwritten:
        /// current A, user picks B gives history A, current B. Index -1 (cleared box) and guarded
        /// rebuilds are ignored.
        /// </summary>
        private void videoDeviceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChooseDevParamManaged param = new ChooseDevParamManaged();
            int index = videoDeviceComboBox.SelectedIndex;
            if (index < 0 || isInitSelectChanged) return;

            // The index is checked against the cached array, which can be shorter than the combo
            // box list if a device event replaced the array.
            if (index < videoInDeviceList.Length)
            {
                param.devType = MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN;
                param.symbolicLink = videoInDeviceList[index].symbolicLink;
                param.vidCapOrdinal = VideoCaptureOrdinalManaged.VID_CAP_SECONDARY;
                GalvelioServiceFactory.getGalvelioService()?.ChooseMediaDev(param);
                GalvelioServiceFactory.getGalvelioService()?.StartCamera(parameter: VideoCaptureOrdinalManaged.VID_CAP_SECONDARY);

                DatabaseService.GetService().AppsettingsHistory.videoInID = DatabaseService.GetService().AppSettingsInfo.videoInID;
                DatabaseService.GetService().AppSettingsInfo.videoInID = videoInDeviceList[index].symbolicLink;
                SetAppSettingsInfo();
            }
        }

        private void SetAppSettingsInfo()
        {
            // Assigns each settings object back to its own property, so whatever the property
            // setters do runs again after the fields were changed in place.
            DatabaseService.GetService().AppSettingsInfo = DatabaseService.GetService().AppSettingsInfo;
            DatabaseService.GetService().AppsettingsHistory = DatabaseService.GetService().AppsettingsHistory;

        }




        //虚拟视频左右翻转

        private void VideoImageCB_Click(object sender, RoutedEventArgs e)
        {
            // The same checkbox value goes to three places: the VideoService flag, the stored
            // setting, and the live preview.
            VideoService.GetService().IsLocalPreviewFlip = VideoImageCB.IsChecked ?? false;
            localAppSetting.DefaultMicCameraConfig.LocalVideoPreviewFlipping = VideoImageCB.IsChecked ?? false;
            StringDbManager.GetInstance().UpdateLocalAppSetting(AccountService.GetService().LoginResponse?.indentity, localAppSetting);
            GalvelioServiceFactory.getGalvelioService()
                ?.SetLocalPreviewFlipping(VideoCaptureOrdinalManaged.VID_CAP_SECONDARY,
                    VideoImageCB.IsChecked ?? false);
        }


        #region  关闭摄像头的设置

        private void CallDefaultVideoCb_OnClick(object sender, RoutedEventArgs e)
        {
            // A null checkbox state counts as camera enabled. IsUserChangedSetting records that
            // the user set this value.
            localAppSetting.DefaultMicCameraConfig.IsSettingDisableCamera = CallDefaultVideoCb?.IsChecked ?? false;
            localAppSetting.DefaultMicCameraConfig.IsUserChangedSetting = true;
            StringDbManager.GetInstance()
                .UpdateLocalAppSetting(AccountService.GetService().LoginResponse?.indentity, localAppSetting);
            // The stored choice is also applied to the in-call video mute state.
            CallService.GetService().InCallVideoMute = localAppSetting.DefaultMicCameraConfig.IsSettingDisableCamera;

        }

        #endregion
        #region  通话中 本地视频的显示

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //设置icamera  窗口覆盖
            Window parentWindow = AppUIState.getInstance().MainControlWindow;


            // Any earlier overlay is closed before a new one is made, so loading the page again
            // leaves only one overlay.
            if (null != windowOverlay) windowOverlay?.Close();
            windowOverlay = new GalvelioClient.View.Utils.WindowOverlay(LocalCameraBd, parentWindow);
            if (null != windowOverlay)
            {

                (videoElement as VideoHWND)?.ResetParent();
                // Hosts whatever element Init last took. A VideoHWND is first reset from its
                // previous parent.
                windowOverlay.CameraBorder.Child = videoElement;
            }

            windowOverlay.Show();

            // Keeps the overlay aligned when the page is resized.
            this.SizeChanged += new SizeChangedEventHandler(SettingsVideoSetPage_SizeChanged);
        }

        private void SettingsVideoSetPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The overlay is null until the page has loaded at least once.
            if (null != windowOverlay)
            {
                windowOverlay.OnSizeLocationChanged();
            }
        }

        #endregion
    }
}
