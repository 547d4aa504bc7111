/*
 * Code-behind that only builds the loading control from its XAML markup when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvelioClient.Controls.UserControl
{
    /// <summary>
    /// LoadingUC.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingUC : System.Windows.Controls.UserControl
    {
        public LoadingUC()
        {
            // Loads the XAML-defined content; without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
