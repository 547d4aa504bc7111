/*
 * A tip popup is placed beside a screen point. Its button reads the customer config JSON from the
 * service, sets haveShowQR to true, saves the config and closes the tip.
 */
using GalvelioClient.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// QRTip.xaml 的交互逻辑
    /// </summary>
    public partial class QRTip : Window
    {
        public QRTip(Point p) {
            this.InitializeComponent();
            SetWindowLocation(p);
        }

        public void SetWindowLocation(Point p)
        {
            // Dividing by the system scale converts the point to device-independent units before
            // the offsets are applied.
            this.Left = p.X / Utils.AppUtils.GetSystemScale() +25 - 10;
            this.Top = p.Y / Utils.AppUtils.GetSystemScale() - 80 + 12.5;
        }

        public void Button_Click(object sender, RoutedEventArgs e) {

            VellaLix.Service.Types.DBCustomerInfo customerConfig
                = VellaLix.Utils.Common.JsonUtil.toObject(VellaLix.Service.GalvelioServiceFactory.getGalvelioService().dbGetCustomerConfig(), typeof(VellaLix.Service.Types.DBCustomerInfo))
                         as VellaLix.Service.Types.DBCustomerInfo;
            // If the config is null or is not a DBCustomerInfo, a new default object is used, so
            // the flag is still saved.
            if (customerConfig == null)
            {
                customerConfig = new VellaLix.Service.Types.DBCustomerInfo();
            }
            customerConfig.haveShowQR = true;
            VellaLix.Service.GalvelioServiceFactory.getGalvelioService().dbUpdateCustomerConfig(customerConfig);
            // The window closes only after the update call returns.
            this.Close();
        }
    }
}
