/*
 * A popup window, placed from a screen point, shows a share code from the shared DataManager
 * instance. On load it asks the service for the current user's share code. It then starts a
 * 30-second dispatcher timer that asks again once the stored code has aged past its stored
 * duration minus 60 seconds, or past the whole duration if that difference is not positive.
 * Closing the window stops the timer.
 */
using GalvelioClient.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GalvelioClient.View.PopupWindows
{
    public partial class QRcodeShowing : Window
    {
        /// <summary>
        /// Each window has its own timer, which its Window_Closed stops.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = null;

        public QRcodeShowing(Point p)
        {
            this.InitializeComponent();
            this.DataContext = DataManager.GetInstance();
            SetWindowLocation(p);

        }

        public void SetWindowLocation(Point p) {
            double scale = Utils.AppUtils.GetSystemScale();
            // The point is divided by the system scale to turn it into device-independent units
            // before the fixed offsets are added.
            this.Left = p.X / scale + 72 + 89 - 10 - 7 - 30;
            this.Top = p.Y / scale + 5 - 104 + 10 + 12;  
        }

        /// <summary>
        /// QRcodeShowing加载事件
        /// 开启定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The first code is asked for now; its answer draws it, and the timer renews it.
            VellaLix.Service.GalvelioServiceFactory.getGalvelioService().restGetShareCodeInfo(DataManager.GetInstance().UserNumber);
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(30000);
            timer.Start();            

            // The handler is attached after Start, which still works because the first tick only
            // fires after 30 seconds.
            timer.Tick += (s, arg) =>
            {
                DateTime currentTime = DateTime.Now;
                // This is the age of the stored code in seconds; it is null when there is no
                // ShareCode or no storedTime.
                double? initialTimeSeconds = DataManager.GetInstance().ShareCode?.storedTime.HasValue == true ?
                                               (currentTime - DataManager.GetInstance().ShareCode.storedTime.GetValueOrDefault()).TotalSeconds :
                                               (double?)null;

                // 初始时间长度（秒）
                long? userDuration = DataManager.GetInstance()?.ShareCode?.storeDuration - 60 > 0 ?
                                        DataManager.GetInstance()?.ShareCode?.storeDuration - 60 :
                                        DataManager.GetInstance()?.ShareCode?.storeDuration;
                // For example, with storeDuration 300 and age 250, userDuration is 240 and the
                // result is 10. With storeDuration 50, the whole 50 is used because 50 - 60 is not
                // positive.
                double? remainingTimeSeconds = initialTimeSeconds - userDuration;
                // If either value is null the result is null, the comparison is false, and no
                // request is sent.
                if (remainingTimeSeconds > 0)
                {
                    VellaLix.Service.GalvelioServiceFactory.getGalvelioService().restGetShareCodeInfo(DataManager.GetInstance().UserNumber);
                }
            };

            this.IsVisibleChanged += QRcodeShowing_IsVisibleChanged;
        }

        private void QRcodeShowing_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// QRcodeShowing关闭事件
        /// 停止定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e) {
            // The timer is only set once Loaded has run, so this check covers a window closed
            // before loading.
            if (timer != null) {
                timer.Stop();
            }
        }
    }
}
