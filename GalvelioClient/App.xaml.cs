using System;
using System.Windows;
using Newtonsoft.Json;
using VellaLix;
using static GalvelioClient.CommonDebugConfig;
using WinXYSDK;
using System.Runtime.CompilerServices;
using log4net.Config;
using GalvelioClient.Control;
using log4net;
using System.Configuration;
using GalvelioClient.Common;
using GalvelioClient.Service;
using GalvelioClient.View;
using VellaLix.Service;

namespace GalvelioClient
{
    /// <summary>
    /// The start: logging, the data migration, the UI language, then the main window and the
    /// sign-in with the account of the application settings; the window shows once it is answered.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            XmlConfigurator.Configure();
            // The migration runs before anything makes the service, which reads the store it copies.
            new DataUpdateHelper().CheckUpdate();
            LanguageService.GetService().InitLanguageConfig();
            MainWindow = new MainWindow();
            GalvelioServiceFactory.getGalvelioService().restLogin(DatabaseService.GetService().AddressInfo,
                ConfigurationManager.AppSettings["Account"], ConfigurationManager.AppSettings["Password"]);
        }

        /// <summary>
        /// Hangs up, which also stops a screen share's upload.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            GalvelioServiceFactory.getGalvelioService().EndCall();
            base.OnExit(e);
        }
    }

    class ProxyConfig
    {
        public bool enable;
        public String host;
        public int port;
    }
    /// <summary>
    /// Debug settings holding the upgrade switch and separate TCP and UDP proxy settings; upgrade
    /// stays enabled unless set to false.
    /// </summary>
    class CommonDebugConfig
    {
        public bool upgradeEnable = true;
        public ProxyConfig tcpProxyConfig;
        public ProxyConfig udpProxyConfig;
    }

    /// <summary>
    /// Wraps a camera device so a list control shows its friendly name through ToString.
    /// </summary>
    class CameraListItem
    {
        public MediaDevInfoManaged devinfo;

        public CameraListItem(MediaDevInfoManaged di)
        {
            this.devinfo = di;
        }

        /// <summary>
        /// Throws if the entry was built with a null device.
        /// </summary>
        public override string ToString()
        {
            return devinfo.devFriendlyName;
        }
    }
}
