/*
 * Asks whether the microphone and camera should start muted by default. The constructor loads the
 * local app setting for the logged-in identity and preselects the checkboxes from the current
 * in-call mute states. Both buttons mark the hint as shown, stamp the time and save the setting.
 * They then close the window and report the checkbox states to Action. Only the right button also
 * stores those states as the default disable flags.
 */
using GalvelioClient.ViewModel;
using GalvelioClient.ViewModel.Data;
using VellaLix.Service.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using UICommons.Base;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// MicCameraDefaultSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MicCameraDefaultSettingWindow : OWindow
    {

        private readonly LocalAppSetting setting;

        public Action<bool, bool> Action { get; set; }



        public MicCameraDefaultSettingWindow()
        {
            InitializeComponent();

            // This object is loaded once and later changed and written back under the same
            // identity.
            this.setting = StringDbManager.GetInstance().GetLocalAppSetting(AccountService.GetService().LoginResponse.indentity);

            this.MicCb.IsChecked = CallService.GetService().InCallMicMute;
            this.CameraCb.IsChecked = CallService.GetService().InCallVideoMute;
        }

        private void RightBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // An unchecked or indeterminate box (null) is stored as false, and Action gets the
            // same mapping.
            setting.DefaultMicCameraConfig.IsSettingDisableCamera = CameraCb.IsChecked ?? false;
            setting.DefaultMicCameraConfig.IsSettingDisableMic = MicCb.IsChecked ?? false;

            UpdateUserSetting();

            Close();

            // Arguments are ordered microphone first, then camera, unlike the assignments above.
            Action?.Invoke(MicCb.IsChecked ?? false, CameraCb.IsChecked ?? false);
        }

        private void LeftBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // The left button leaves the disable flags unchanged but still marks the hint as
            // shown.
            UpdateUserSetting();

            Close();

            Action?.Invoke(MicCb.IsChecked ?? false, CameraCb.IsChecked ?? false);
        }
        
        private void UpdateUserSetting()
        {
            this.setting.DefaultMicCameraConfig.IsShownSetDefaultBeforeMeeting = true;
            this.setting.DefaultMicCameraConfig.LastHintSetTime =
                VellaLix.Utils.Common.DateTimeUtil.CurrentTimeStamp();
            this.setting.DefaultMicCameraConfig.IsUserChangedSetting = true;
            StringDbManager.GetInstance().UpdateLocalAppSetting(AccountService.GetService().LoginResponse.indentity,
                this.setting);
        }
    }
}
