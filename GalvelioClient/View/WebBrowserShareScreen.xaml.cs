/*
 * Lets the user start a content-only screen share to a number picked from the call history or
 * typed into a combo box. The start button and the Return key on the window both go through
 * StartShare. StartShare ignores repeats for 2 seconds, URL-encodes the number and passes it to
 * AppUIState.PrepareToMakeCall after setting the call flags. The combo's drop-down opens and
 * closes through DataManager.IsPopupOpen, which several focus and selection handlers clear.
 * placePopup places the drop-down, and OnLocationChanged makes it follow the window when it moves.
 */
using log4net.Repository.Hierarchy;
using GalvelioClient.View.Utils;
using GalvelioClient.ViewModel;
using VellaLix.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalvelioClient.View
{
    /// <summary>
    /// WebBrowserShareScreen.xaml 的交互逻辑
    /// </summary>
    public partial class WebBrowserShareScreen : Page
    {
        private Popup myPopup;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(WebBrowserShareScreen).Name);
        /// <summary>
        /// True for 2 seconds after StartShare accepts a call, during which further calls are
        /// ignored.
        /// </summary>
        private bool haveClick = false;
        List<CallHistoryData> lstHistory = new List<CallHistoryData>();

        public WebBrowserShareScreen()
        {
            InitializeComponent();
            this.Loaded += WebBrowserShareScreen_Loaded;
        }

        private void WebBrowserShareScreen_Loaded(object sender, RoutedEventArgs e)
        {
            comboCallHistory.SelectedIndex = -1;
            // The template must contain a Popup named PopupCom; otherwise FirstOrDefault yields
            // null and the next line throws.
            myPopup = AppUtils.FindChild<Popup>(this, "PopupCom").FirstOrDefault();
            myPopup.CustomPopupPlacementCallback = placePopup;

            // Loaded runs on every show of the page, so the handler is attached once per window.
            var wd = Window.GetWindow(this);
            // Removing first is a no-op when the handler is absent, so the handler never ends up
            // attached twice no matter how often Loaded runs.
            wd.KeyDown -= Wd_KeyDown;
            wd.KeyDown += Wd_KeyDown;
        }

        private void Wd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The handler covers the whole window, so Return starts a share only while the
                // conferences page shows its share-screen sub-page.
                if (AppUIState.getInstance().MainWindowLabel == MainWindowRoute.ConferencesPage)
                {
                    if (AppUIState.getInstance().ConfPageLabel == ConfPageRoute.ConfShareScreen)
                    {
                        this.StartShare();
                    }
                }
            }
        }

        public void Init()
        {
            DataContext = DataManager.GetInstance();

            // The combo binds through DataContext, so Init must run before the page can show the
            // history it requests here.
            GalvelioServiceFactory.getGalvelioService().restGetCallHistory();
        }

        private void StartShareContent_Click(object sender, RoutedEventArgs e)
        {
            this.StartShare();
        }

        private void StartShare()
        {
            if (this.haveClick == false)
            {
                // Each accepted call gets its own timer, which clears the flag and stops itself on
                // its first tick. The flag is set before the empty-input check, so even an empty
                // attempt blocks new ones for 2 seconds.
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(2);
                timer.Start();
                this.haveClick = true;
                timer.Tick += (object sender, EventArgs args) =>
                {
                    this.haveClick = false;
                    timer.Stop();
                    return;
                };

                string phone;
                // A selected history entry wins over typed text, which is used only when nothing
                // valid is selected.
                CallHistoryData history = this.comboCallHistory.SelectedValue as CallHistoryData;
                if (history != null)
                {
                    phone = history.number;
                }
                else
                {
                    phone = this.comboCallHistory.Text;
                    if (phone.Equals(""))
                    {
                        return;
                    }
                }

                //内容
                string content = System.Web.HttpUtility.UrlEncode(phone, Encoding.GetEncoding("GB2312"));

                //发起会议
                AppUIState.getInstance().CallType = UIDialType.ContentOnly;
                // The number is URL-encoded as GB2312 bytes, so '+86 1' becomes '%2b86+1'. The
                // call flags are then set on the AppUIState singleton before the encoded number is
                // passed on.
                AppUIState.getInstance().IsScheduledMeetingControl = false;
                AppUIState.getInstance().CallSessionMode = UICallSessionMode.CallOnly;
                AppUIState.getInstance().mAnonymousCall = false;
                AppUIState.getInstance().PrepareToMakeCall(content, false, true);
            }            
        }

        public void onUpdateCallhistory(object resp)
        {
            if (resp != null)
            {
                // A non-null reply clears the selection, so the combo starts empty after each
                // history refresh.
                this.comboCallHistory.SelectedIndex = -1;
            }
        }

        private void comboCallHistory_TextChanged(object sender, RoutedEventArgs e)
        {
        }

        private void comboCallHistory_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // IsPopupOpen is bound to the popup's IsOpen, so toggling it opens or closes the
            // drop-down.
            DataManager.GetInstance().IsPopupOpen = !DataManager.GetInstance().IsPopupOpen;
        }

        private void ToggleButton_LostFocus(object sender, RoutedEventArgs e)
        {
            //点击外面的区域，访问lostfocus，这个是数据的变化
            DataManager.GetInstance().IsPopupOpen = false;
        }

        /// <summary>
        /// Picking an entry, closing the list, or losing focus all close the popup through the same
        /// IsPopupOpen flag.
        /// </summary>
        private void comboCallHistory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataManager.GetInstance().IsPopupOpen = false;
        }

        private void comboCallHistory_DropDownClosed(object sender, EventArgs e)
        {
            DataManager.GetInstance().IsPopupOpen = false;
        }

        public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
        {
            double width = 360;
            double scale = AppUtils.GetSystemScale();
            // With scale 1.5 and a target 600 wide, x = (600/1.5-360)/2 = 20, shifted by -7.5 to
            // 12.5; y = 32*1.5 = 48.
            Point p = new Point((targetSize.Width / scale - width) / 2.0, 32.0 * scale);
            p.Offset(-5 * scale, 0);
            // Both placements use the same point and differ only in primary axis, and WPF tries
            // them in order.
            CustomPopupPlacement placement1 = new CustomPopupPlacement(p, PopupPrimaryAxis.Vertical);
            CustomPopupPlacement placement2 = new CustomPopupPlacement(p, PopupPrimaryAxis.Horizontal);

            return new CustomPopupPlacement[] { placement1, placement2 };
        }

        public void OnLocationChanged()
        {
            // The popup is looked up again here, and each call adds one more LocationChanged
            // handler to the window.
            myPopup = AppUtils.FindChild<Popup>(this, "PopupCom").FirstOrDefault();
            Window window = Window.GetWindow(comboCallHistory);
            if (window != null)
            {
                window.LocationChanged += (object sender, EventArgs args) =>
                {
                    var hoffset = myPopup.HorizontalOffset;
                    // An open Popup does not follow a moving window on its own. Changing
                    // HorizontalOffset and setting it back forces it to work out its position
                    // again.
                    myPopup.HorizontalOffset = hoffset + 1;
                    myPopup.HorizontalOffset = hoffset;
                };
            }
        }

        private void PART_EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void PART_EditableTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the edit box closes the drop-down in the same way as the other focus and
            // selection handlers.
            DataManager.GetInstance().IsPopupOpen = false;
        }
    }
}
