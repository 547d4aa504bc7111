/*
 * Dialog that shows an invite link in the link text box and copies it to the clipboard. On
 * success, a localized message is passed to the Prompt callback if one is set. On any exception,
 * the error is logged and a PopupNotify is shown over the main control window. The window closes
 * whether or not the copy worked.
 */
using UICommons.CustomControl;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalvelioClient.View.Utils;
using GalvelioClient.ViewModel;
using System;
using log4net;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// InviteLinkWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InviteLinkWindow : OShareWindow
    {
        private static ILog log = LogManager.GetLogger("InviteLinkWindow");

        public InviteLinkWindow()
        {
            InitializeComponent();
        }
        
        private void copyLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, link.Text);
                // TryFindResource returns null for a missing key, so Prompt may receive null.
                string InviteLinkCopySuceess = (string)System.Windows.Application.Current.TryFindResource("InviteLinkCopySuceess");//会议链接复制成功
                Prompt?.Invoke(InviteLinkCopySuceess);
            }
            catch (Exception ex)
            {
                log.Error("clip url to board failed ex:" + ex.Message);
                PopupNotify popupNotify = new PopupNotify();
                // FindResource, unlike TryFindResource above, throws when the key is missing.
                popupNotify.SetParameter((string)System.Windows.Application.Current.FindResource("Copy2ClipboardFail"), AppUIState.getInstance().MainControlWindow);
            }
            finally
            {
                // Runs on both the success and failure paths, so a click always closes the dialog.
                Close();
            }
        }

        private void BtnMainClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
