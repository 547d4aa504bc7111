/*
 * Lets the user join a conference by number, using a call-history list and the next scheduled
 * meeting held in the DataManager singleton, which is also the page's DataContext. Loading the
 * page requests call history and the meeting schedule, and copies the stored mute flags into the
 * two checkboxes. Typing filters the history through CheckContains, selects an entry only when the
 * input matches exactly one, and highlights the typed text in the visible rows. Every join path
 * (Return key, double-click, the buttons, the schedule row) ends in joinMeetingStart, which
 * ignores repeat calls for two seconds, picks the number and hands it to DataManager.JoinMeeting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using GalvelioClient.View.Utils;
using GalvelioClient.ViewModel;
using VellaLix;
using VellaLix.Service;
using VellaLix.Service.Implement;

namespace GalvelioClient.View.MainWindows {
  /// <summary>
  /// Interaction logic for WebBrowserJoinConference.xaml
  /// </summary>
  public partial class WebBrowserJoinConference : Page {
    private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(WebBrowserJoinConference).Name);

    /// <summary>
    /// Selection brush of InputNumber as captured on load; TextChanged sets the brush to null while
    /// the box is empty and restores this one once text is typed.
    /// </summary>
    private System.Windows.Media.Brush defaultSelectionBrush = null;
    public WebBrowserJoinConference() {
      InitializeComponent();
      Loaded += WebBrowserJoinConference_Loaded;
      DataContext = DataManager.GetInstance();
      // The handler runs on every property change of the singleton but only reacts to
      // ScheduledData.
      DataManager.GetInstance().PropertyChanged += (s, e) => {
        if (e.PropertyName == "ScheduledData") {
          // The row shows the next scheduled meeting, and is hidden while there is none.
          var scheduled = DataManager.GetInstance().ScheduledData;
          scheduleGrid.Visibility = scheduled?.conferenceNumber == null ? Visibility.Collapsed : Visibility.Visible;
          ScheduleName.Text = scheduled?.conferenceNumber;
          // With no start time the value falls back to 0, the Unix epoch shown in local time; the
          // row itself is visible only when a conference number exists.
          ScheduleTime.Text = DateTimeOffset.FromUnixTimeMilliseconds(scheduled?.startTime ?? 0).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
        }
      };
    }

    /// <summary>
    /// Runs each time the page is loaded: refreshes history, hooks Return handling on the hosting
    /// window and restores the mute choices kept in DataManager, which the checkbox handlers write
    /// back.
    /// </summary>
    private void WebBrowserJoinConference_Loaded(object sender, RoutedEventArgs e) {
      GalvelioServiceFactory.getGalvelioService().restGetCallHistory();
      Window currentWindow = Window.GetWindow(this);
      currentWindow.KeyDown += HandleKeyPress;
      defaultSelectionBrush = InputNumber.SelectionBrush;
      cb_joinCloseCamera.IsChecked = DataManager.GetInstance().InCallVideoMute;
      cb_joinMute.IsChecked = DataManager.GetInstance().InCallMicMute;
      log.Info(string.Format("WebBrowserJoinConference_Loaded,defaultSelectionBrush value:{0}", defaultSelectionBrush));
      // The current time, as a Unix timestamp, is passed to the scheduler request; the
      // constructor's handler fills the schedule row whenever ScheduledData changes.
      var currentTime = AppUtils.ConvertToUnixTimestamp(DateTime.Now);
      //获取日程接口
      GalvelioServiceFactory.getGalvelioService().getMeetingScheduler(currentTime);

    }
    /// <summary>
    /// Attached to the whole window, so Return joins from any focus, but only while the main window
    /// shows the conferences page on its add sub-page.
    /// </summary>
    private void HandleKeyPress(object sender, KeyEventArgs e) {
      if (e.Key == System.Windows.Input.Key.Return) {
        if (AppUIState.getInstance().MainWindowLabel == MainWindowRoute.ConferencesPage) {
          if (AppUIState.getInstance().ConfPageLabel == ConfPageRoute.ConfAddPage) {
            joinMeetingStart();
          }
        }
      }

    }

    public void refreshWebBrowser() {
    }

    /// <summary>
    /// Selects a history entry only when the input is unambiguous: an entry whose number or display
    /// name equals the input must exist, and exactly one entry may contain it. Example: with
    /// histories 123 and 1234, input 123 equals one but is contained in both, so the count is 2 and
    /// the selection is cleared; with 123 and 999 it selects 123. Empty input leaves the selection
    /// as it was.
    /// </summary>
    private void CheckEmptyString(string tempNumber) {
      if (!string.IsNullOrEmpty(tempNumber)) {
        var tempCallHistories = DataManager.GetInstance().CallHistoryInfo.Where(r => (r.number != null && r.number.Equals(tempNumber)) || (r.displayName != null && r.displayName.Equals(tempNumber)));
        CallHistoryData tempSelectCall = tempCallHistories?.FirstOrDefault();
        var tempCallSelect = DataManager.GetInstance().CallHistoryInfo.Where(r => (r.number != null && r.number.Contains(tempNumber)) || (r.displayName != null && r.displayName.Contains(tempNumber)));
        if (tempCallSelect != null && tempCallSelect.Count() == 1 && tempSelectCall != null) {
          DataManager.GetInstance().SelectHistory = tempSelectCall;
        }
        else {
          DataManager.GetInstance().SelectHistory = null;
        }
      }


    }

    //设置匹配的文本颜色
    private static void SetTextColor(string tempNumber, List<TextBlock> listTextBlock) {
      // Posted to the dispatcher, so recoloring runs after the current handler returns. Each block
      // is rebuilt as runs: text before the first case-insensitive hit, the hit in blue, and the
      // rest. Example: text Room 1234 with term 12 gives hitIndex 5 and runs Room, 12, 34. An
      // empty term gives hitIndex 0 and an empty hit, so the whole text becomes one plain run,
      // which is how highlights are cleared.
      Application.Current.Dispatcher.BeginInvoke(new Action(() => {
        //修改颜色样式
        var highcolor = (Color)ColorConverter.ConvertFromString("#3876FF");
        var highbrush = new SolidColorBrush(highcolor);
        var unhighbrush = new SolidColorBrush(Color.FromArgb(0xff, 0x1b, 0x1b, 0x00));

        foreach (TextBlock item in listTextBlock) {

          var txt = item.Text;
          item.Inlines.Clear();
          int hitIndex = txt.ToLower().IndexOf(tempNumber.ToLower());
          string hitText = txt.Substring(hitIndex, tempNumber.Length);
          var hitRun = new Run(hitText) { Foreground = highbrush };
          if (hitIndex == 0) {
            item.Inlines.Add(hitRun);
            item.Inlines.Add(new Run(txt.Substring(hitIndex + tempNumber.Length)) { Foreground = unhighbrush });
          }
          else {
            item.Inlines.Add(new Run(txt.Substring(0, hitIndex)) { Foreground = unhighbrush });
            item.Inlines.Add(hitRun);
            item.Inlines.Add(new Run(txt.Substring(hitIndex + tempNumber.Length)) { Foreground = unhighbrush });
          }

        }
      }));
    }
    private void ClearHitvalueColor() {

      // Gathers the display-name and number blocks found under this page and recolors them with an
      // empty term, removing any highlight.
      var childItems = AppUtils.FindChild<TextBlock>(this, "tbDisplayname");
      childItems.AddRange(AppUtils.FindChild<TextBlock>(this, "tbNumber"));
      if (childItems?.Count > 0) {
        SetTextColor("", childItems);
      }
    }

    private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e) {

    }

    /// <summary>
    /// 历史记录item 双击事件
    /// </summary>
    private void HandleListBoxItem_MouseDoubleClick(object sender, RoutedEventArgs e) {
      // Joins with whatever SelectHistory the preceding preview mouse-down set.
      joinMeetingStart();
    }
    private void cb_joinMute_Click(object sender, RoutedEventArgs e) {
      DataManager.GetInstance().InCallMicMute = cb_joinMute.IsChecked ?? false;
    }

    private void cb_joinCloseCamera_Click(object sender, RoutedEventArgs e) {
      DataManager.GetInstance().InCallVideoMute = cb_joinCloseCamera.IsChecked ?? false;
    }

    private void btnJoinMeeting_Click(object sender, RoutedEventArgs e) {
      // Clearing the selection makes joinMeetingStart use the typed number rather than a clicked
      // history entry.
      DataManager.GetInstance().SelectHistory = null;
      joinMeetingStart();
    }

    /// <summary>
    /// Copies the raw number and current checkbox states into DataManager, sets up an audio-video,
    /// call-only, non-anonymous, non-scheduled call in AppUIState, and returns the number
    /// URL-encoded in GB2312: digits pass through unchanged, non-ASCII characters become
    /// percent-escaped GB2312 bytes.
    /// </summary>
    private string SetDefaultCallValue(string callNumber) {
      string encodedPhone = HttpUtility.UrlEncode(callNumber,
       System.Text.Encoding.GetEncoding("GB2312"));
      DataManager.GetInstance().callNumber = callNumber;
      DataManager.GetInstance().InCallVideoMute = cb_joinCloseCamera.IsChecked ?? false;
      DataManager.GetInstance().InCallMicMute = cb_joinMute.IsChecked ?? false;
      AppUIState.getInstance().CallType = UIDialType.AudioVideo;
      AppUIState.getInstance().IsScheduledMeetingControl = false;
      AppUIState.getInstance().CallSessionMode = UICallSessionMode.CallOnly;
      AppUIState.getInstance().mAnonymousCall = false;

      return encodedPhone;
    }

    /// <summary>
    /// Set for two seconds after each accepted join attempt; while set, joinMeetingStart does
    /// nothing.
    /// </summary>
    private bool haveClick = false;
    /// <summary>
    /// True between a preview mouse-down and mouse-up on the history list; TextChanged checks it.
    /// </summary>
    private bool isInclick = false;

    private void joinMeetingStart(string scheduleCallNumber = "") {


      // The timer starts and the guard is set before the number is checked, so even an attempt
      // with no number blocks further attempts for two seconds.
      if (!haveClick) {
        DispatcherTimer timer = new DispatcherTimer();
        timer.Interval = TimeSpan.FromSeconds(2);
        timer.Start();
        haveClick = true;
        timer.Tick += delegate (object sender, EventArgs args) {
          haveClick = false;
          timer.Stop();
        };
        string joinMeetingNumber = string.Empty;
        //日程会议
        if (scheduleCallNumber.Equals("")) {
          // A selected history entry takes precedence over the typed number; whitespace is then
          // stripped and an empty result cancels the join.
          if ((DataContext as DataManager)?.SelectHistory != null) {
            joinMeetingNumber = (DataContext as DataManager).SelectHistory.number;
          }
          else {
            joinMeetingNumber = (DataContext as DataManager)?.JoinMeetingNumber;
          }
          joinMeetingNumber = StringExtended.RemoveWhitespace(joinMeetingNumber);
          if (string.IsNullOrEmpty(joinMeetingNumber))
            return;
        }
        else {
          // A scheduled number is used as given, without whitespace removal or empty check.
          joinMeetingNumber = scheduleCallNumber;
        }
        // JoinMeeting receives the encoded number while DataManager.callNumber keeps the raw one;
        // history is requested again afterwards.
        DataManager.GetInstance().JoinMeeting(SetDefaultCallValue(joinMeetingNumber));
        //重新获取呼叫历史记录
        GalvelioServiceFactory.getGalvelioService().restGetCallHistory();
      }
    }

    private void InputNumber_LostFocus(object sender, RoutedEventArgs e) {

    }

    private void ListBox_MouseLeftButtonPreviewDown(object sender, RoutedEventArgs e) {
      isInclick = true;
      // Maps the clicked element to its ListBoxItem; clicks that hit no item return early.
      var item = ItemsControl.ContainerFromElement(sender as ItemsControl, e.OriginalSource as DependencyObject) as ListBoxItem;
      if (item == null)
        return;
      CallHistoryData tempData = (CallHistoryData)item.DataContext;

      // An empty filter, as TextChanged uses for empty input, and cleared highlights come before
      // selecting the clicked entry.
      DataManager.GetInstance().CheckContains("");
      ClearHitvalueColor();
      //设置选中的值
      if (item != null) {
        DataManager.GetInstance().SelectHistory = tempData;
      }

      // Left unhandled so the ListBox still processes the click itself.
      e.Handled = false;
    }
    private void ListBox_MouseLeftButtonPreviewUp(object sender, RoutedEventArgs e) {
      isInclick = false;

    }
    private void InputNumber_TextChanged(object sender, TextChangedEventArgs e) {
      // The text is always mirrored into JoinMeetingNumber; the steps below run only while the box
      // has focus.
      DataManager.GetInstance().JoinMeetingNumber = InputNumber.Text; ;
      log.Debug(string.Format("InputNumber.Text, {0}", InputNumber.Text));

      //修复输入状态下，点击历史记录Text后输入新的接听号码textbox区域Text内容写入error bug
      if (!InputNumber.IsFocused)
        return;
      var InputText = InputNumber.Text;
      // Empty input clears selection, filter and highlights, and hides text selection by dropping
      // the selection brush.
      if (string.IsNullOrEmpty(InputText)) {
        DataManager.GetInstance().SelectHistory = null;
        DataManager.GetInstance().CheckContains("");
        ClearHitvalueColor();
        InputNumber.SelectionBrush = null;
      }
      else {
        InputNumber.SelectionBrush = defaultSelectionBrush;
        InputText = StringExtended.RemoveWhitespace(InputText);

        //解决呼叫会议号码bug
        if (isInclick) {
          // While a list click is in progress, input equal to some history number returns here,
          // skipping the selection, filter and highlight steps below.
          var history = DataManager.GetInstance().CallHistoryInfo.Where(r => r.number != null && r.number.Equals(InputText)).FirstOrDefault();
          if (history != null) {
            if (InputText.Equals(history.number)) {
              return;
            }
          }


        }

        // CheckEmptyString decides the selection, then CheckContains applies the input as the list
        // filter.
        CheckEmptyString(InputText);

        DataManager.GetInstance().CheckContains(InputText);
        // Laying the list out makes the item containers of the rows the filter shows again.
        ListBoxHistory.UpdateLayout();
        //定义匹配历史记录数组
        List<TextBlock> tempListBlock = new List<TextBlock>();
        tempListBlock.AddRange(AppUtils.FindChild<TextBlock>(this, "tbDisplayname"));
        tempListBlock.AddRange(AppUtils.FindChild<TextBlock>(this, "tbNumber"));
        //修复款乘输入字符串
        tempListBlock = tempListBlock.Where(r => r.IsVisible && r.Text.Contains(InputText)).ToList<TextBlock>();
        if (tempListBlock?.Count > 0) {
          SetTextColor(InputText, tempListBlock);

        }
      }
    }

    private void Button_Click(object sender, RoutedEventArgs e) {
      // Joins with the current selection kept, unlike btnJoinMeeting_Click.
      joinMeetingStart();
    }

    private void ScheduleBtn_Click(object sender, RoutedEventArgs e) {
      // With no scheduled meeting there is no number to join.
      string scheduledNumber = DataManager.GetInstance().ScheduledData?.conferenceNumber;
      if (!string.IsNullOrEmpty(scheduledNumber))
        joinMeetingStart(scheduledNumber);
    }
  }
}
