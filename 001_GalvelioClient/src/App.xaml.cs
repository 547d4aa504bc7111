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

namespace GalvelioClient
{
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
