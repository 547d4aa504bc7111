/*
 * Shows the QR panel, creates a QRCodeOverlayWindow over its placeholder_border and places itself
 * relative to a given point. When it loads, it asks the service for a share code. A 30-second
 * DispatcherTimer then asks again whenever the stored code nears or passes its lifetime. The show,
 * hide and colour helpers keep the overlay's topmost state, visibility and background in step with
 * this window. VisibleChanged mirrors whether the owner is visible and not minimized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;
using GalvelioClient.ViewModel;
using System.Security.Policy;
using System.Web;
using VellaLix.Service;
using GalvelioClient.View.Utils;
using WinXYSDK;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// QRCodeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeWindow : Window
    {
        private QRCodeOverlayWindow mQRcodeOverlayWindow;
        /// <summary>
        /// Both brushes come from resources in the constructor; if one is missing or not a
        /// SolidColorBrush it stays null, and ChangeColor then does nothing for that case.
        /// </summary>
        private SolidColorBrush mainWindowBG= null;
        private SolidColorBrush TwoLevelMenuBG= null;
        /// <summary>
        /// Each window has its own timer, which its Window_Closed stops.
        /// </summary>
        private DispatcherTimer timer;

        public QRCodeWindow(Point p)
        {
            InitializeComponent();
            DataContext = DataManager.GetInstance();

            TwoLevelMenuBG = FindResource("TwoLevelMenuBG") as SolidColorBrush;
            mainWindowBG = FindResource("mainWindowBG") as SolidColorBrush;

            // The overlay is built after InitializeComponent so that placeholder_border exists; it
            // shows itself once the placeholder becomes visible.
            mQRcodeOverlayWindow = new QRCodeOverlayWindow(this.placeholder_border);
            SetWindowLocation(p);
        }

        public void SetWindowLocation(Point p)
        {

            // Dividing by the system scale turns pixels into DIPs; the offsets add up to +114 on
            // Left and -77 on Top, so p=(300,400) at scale 1.5 gives Left 314 and Top about 189.7.
            this.Left = p.X/ AppUtils.GetSystemScale() + 72 + 89 - 10-7 -30;
            this.Top = p.Y/ AppUtils.GetSystemScale()+5 -104 +10 +12;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The first code is asked for now; its answer draws it, and the timer renews it.
            GalvelioServiceFactory.getGalvelioService().restGetShareCodeInfo(DataManager.GetInstance().UserNumber);
            //定时器
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(30000);
            timer.Start();
            timer.Tick += (s, arg) =>
            {               
                // The interval is treated as seconds; if no share code is stored it is null, every
                // comparison below is false, and nothing is requested.
                double? interval = (DateTime.Now - DataManager.GetInstance().ShareCode?.storedTime)?.TotalSeconds;

                // Codes that live longer than 60 s are renewed 60 s early: with a duration of 300,
                // a tick after 240 s triggers a request. Shorter codes are renewed only after
                // their full duration. Because ticks come every 30 s, the request may come up to
                // 30 s after that point.
                if (DataManager.GetInstance()?.ShareCode?.storeDuration - 60 > 0)
                {
                    if (interval > DataManager.GetInstance()?.ShareCode?.storeDuration - 60)
                    {
                        GalvelioServiceFactory.getGalvelioService().restGetShareCodeInfo(DataManager.GetInstance().UserNumber);
                    }
                }
                else
                {
                    if (interval > DataManager.GetInstance()?.ShareCode?.storeDuration)
                    {
                        GalvelioServiceFactory.getGalvelioService().restGetShareCodeInfo(DataManager.GetInstance().UserNumber);
                    }
                }
            };

            this.IsVisibleChanged += QRCodeWindow_IsVisibleChanged;
        }
        private void QRCodeWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
            }
        }
        
        public void ShowTopmost()
        {
            // This window is raised and then loses Topmost, so it comes to the front without
            // staying above others; the overlay stays topmost until HideWindow.
            this.mQRcodeOverlayWindow.Topmost = true;
            this.Topmost = true;
            this.Show();
            this.Topmost = false;
        }

        public void HideWindow(bool onlyPart=false)
        {
            this.mQRcodeOverlayWindow.Topmost = false;
            this.Topmost = false;
            // With onlyPart the windows only lose topmost and stay visible.
            if (onlyPart)
                return;
            this.mQRcodeOverlayWindow.Visibility= Visibility.Hidden;
            this.Visibility= Visibility.Hidden;
            this.Hide();
        }

        public void ChangeColor(bool loaded)
        {
            if (loaded && TwoLevelMenuBG != null)
                this.mQRcodeOverlayWindow.ChangeColor(TwoLevelMenuBG);
            else if(!loaded&& mainWindowBG!=null)
                this.mQRcodeOverlayWindow.ChangeColor(mainWindowBG);
        }
        public void VisibleChanged()
        {
            // Without an owner there is no state to mirror, so nothing changes.
            if (this.Owner != null)
            {
                if (this.Owner.IsVisible && this.Owner.WindowState != WindowState.Minimized)
                {
                    ShowTopmost();
                }
                else
                {
                    this.HideWindow();
                }
            }
        }
    }
}
