/*
 * Records which button the user pressed in HintResult and then closes the dialog, so the code that
 * opened it can read the choice afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvelioClient.View.PopupWindows {
    /// <summary>
    ///     CloseCameraOrMicrophoneHintWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CloseCameraOrMicrophoneHintWindow {
        /// <summary>
        /// Keeps its default value if the window is closed without using any of the three buttons.
        /// </summary>
        public HintWindowResult HintResult;

        public CloseCameraOrMicrophoneHintWindow() {
            InitializeComponent();
        }

        private void HintCancelBtn_OnClick(object sender, RoutedEventArgs e) {
            HintResult = HintWindowResult.CANCEL;
            Close();
        }

        private void HintGoSettingBtn_OnClick(object sender, RoutedEventArgs e) {
            HintResult = HintWindowResult.GO_SETTING;
            Close();
        }

        /// <summary>
        /// The title-bar close button counts as cancel, so only the settings button yields
        /// GO_SETTING.
        /// </summary>
        private void HintCloseBtn_OnClick(object sender, RoutedEventArgs e) {
            HintResult = HintWindowResult.CANCEL;
            Close();
        }
    }
}
