/*
 * Builds a meeting invitation as plain text from the window's ShareConfInfoModel data context and
 * copies it to the clipboard. When the window loads, its dial-in rows are hidden if the address
 * info is outside the default partition. Clicking copy assembles the text from localized resource
 * strings and model fields and puts it on the clipboard. It then either reports success through
 * Prompt or logs the error and shows a failure notice, and closes the window in both cases.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GalvelioClient.Model.Call;
using GalvelioClient.Service;
using GalvelioClient.View.Utils;
using GalvelioClient.ViewModel;
using UICommons.CustomControl;
using log4net;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// InviteTextWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InviteTextWindow : OShareWindow
    {
        private static ILog log = LogManager.GetLogger("InviteTextWindow");

        public InviteTextWindow()
        {
            InitializeComponent();

            // The partition check runs in the Loaded handler, so it reads the address info when
            // the window loads rather than when it is constructed.
            this.Loaded += InviteTextWindow_Loaded;
        }

        private void InviteTextWindow_Loaded(object sender, RoutedEventArgs e)
        {

            // Hides only the on-screen dial-in rows; the copied text decides its phone lines
            // separately through IsInviteTextPhoneJoinMeetingShow.
            if (!DatabaseService.GetService().AddressInfo.isInDefaultPartition)
            {
                this.tbPhoneJoinMeeting.Visibility = Visibility.Collapsed;
                this.tbPhoneNumberLink.Visibility = Visibility.Collapsed;
                this.tbPstnNumber.Visibility = Visibility.Collapsed;
                this.tbVoiceTip.Visibility = Visibility.Collapsed;
            }


        }

        private void copyText_Click(object sender, RoutedEventArgs e)
        {
            // When DataContext is not a ShareConfInfoModel this is null, every ?. below yields
            // null, and Append of null adds nothing, so the labels are copied with empty values.
            ShareConfInfoModel sharedConfInfo = this.DataContext as ShareConfInfoModel;

            // Shape: name+invite line, blank, link label, URL, blank, hardware label, dial
            // label+number, password, blank, then four optional phone lines, the last with no line
            // break.
            StringBuilder inviteContent = new StringBuilder();

            // TryFindResource returns null for a missing key, and interpolation turns null into an
            // empty string. A missing resource therefore leaves only the display name on this
            // line.
            string confName = $"{sharedConfInfo?.DisplayName}{(string)System.Windows.Application.Current.TryFindResource("邀请您参加视频会议")}";
            inviteContent.Append(confName);
            inviteContent.AppendLine();
            inviteContent.AppendLine();

            string meetingLink = (string)System.Windows.Application.Current.TryFindResource("客户端入会链接");
            inviteContent.Append(meetingLink);
            inviteContent.AppendLine();
            inviteContent.Append(sharedConfInfo?.InviteUrl);
            inviteContent.AppendLine();
            inviteContent.AppendLine();

            string hardwareMeetingCode = (string)System.Windows.Application.Current.TryFindResource("硬件终端入会");
            inviteContent.Append(hardwareMeetingCode).AppendLine();

            // Concatenation also treats null as empty. For example, a missing label with Number
            // "12345" gives just "12345", and a null model gives just the label.
            string numberInfo = (string)System.Windows.Application.Current.TryFindResource("拨打云会议室号") + sharedConfInfo?.Number;
            inviteContent.Append(numberInfo).AppendLine();

            // The password line has no label, only the HWPassword value. The two line breaks after
            // it separate the phone section from the rest.
            inviteContent.Append(sharedConfInfo?.HWPassword).AppendLine().AppendLine();

            // When this is false, the copied text ends with the two line breaks that follow the
            // password.
            bool isPhoneJoinMeetingShow = AppUIManager.IsInviteTextPhoneJoinMeetingShow();
            if (isPhoneJoinMeetingShow)
            {
                string phoneJoinMeeting = (string)System.Windows.Application.Current.TryFindResource("电话语音入会");
                
                string phoneNumberLinkTip = (string)System.Windows.Application.Current.TryFindResource("点击链接拨号") + sharedConfInfo?.LinkNumber;

                string phoneNumberTip = (string)System.Windows.Application.Current.TryFindResource("或拨打") + sharedConfInfo?.PstnNumber;

                string phoneVoiceTip = (string)System.Windows.Application.Current.TryFindResource("按语音提示输入") + sharedConfInfo?.VoiceNumber;

                inviteContent.Append(phoneJoinMeeting).AppendLine()
                    .Append(phoneNumberLinkTip).AppendLine()
                    .Append(phoneNumberTip).AppendLine()
                    .Append(phoneVoiceTip);
            }

            try
            {
                System.Windows.Clipboard.Clear();
                // UnicodeText keeps non-ASCII characters such as localized labels and display
                // names.
                System.Windows.Clipboard.SetData(System.Windows.DataFormats.UnicodeText,
                    inviteContent.ToString());
                string InviteMsgCopySuceess = (string) System.Windows.Application.Current.TryFindResource("InviteMsgCopySuceess");//会议信息复制成功
                Prompt?.Invoke(InviteMsgCopySuceess);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                log.Error("clip text to board failed ex:" + ex.Message);
                PopupNotify popupNotify = new PopupNotify();
                // FindResource throws when the key is missing, unlike TryFindResource. Such a
                // throw would escape this catch, although the finally block would still close the
                // window.
                popupNotify.SetParameter((string)System.Windows.Application.Current.FindResource("Copy2ClipboardFail"), AppUIState.getInstance().MainControlWindow);
            }
            finally
            {
                // Closes on failure too, after the notice is shown.
                Close();
            }
        }

        private void BtnMainClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
