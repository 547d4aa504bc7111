using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using GalvelioClient.View.Utils;

namespace GalvelioClient
{
    /// <summary>
    /// A server of the edition's own list.
    /// </summary>
    public class CustomServer
    {
        public string Name { get; set; }
        public string Host { get; set; }
        public int HttpPort { get; set; }
        public int HttpsPort { get; set; }
    }

    /// <summary>
    /// The edition's server list, from the application settings: CustomServers holds
    /// name|host|httpPort|httpsPort entries separated by ';'.
    /// </summary>
    public class ServerManager
    {
        private static readonly Lazy<ServerManager> Lazy = new Lazy<ServerManager>(() => new ServerManager());

        public static ServerManager GetManager()
        {
            return Lazy.Value;
        }

        private ServerManager()
        {
            CustomServers = (ConfigurationManager.AppSettings["CustomServers"] ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(entry => entry.Split('|'))
                .Select(parts => new CustomServer { Name = parts[0], Host = parts[1], HttpPort = int.Parse(parts[2]), HttpsPort = int.Parse(parts[3]) })
                .ToList();
            IsShowCustomServerName = ConfigurationManager.AppSettings["IsShowCustomServerName"] == "true";
            ServerPortEditable = ConfigurationManager.AppSettings["ServerPortEditable"] == "true";
        }

        public List<CustomServer> CustomServers { get; private set; }

        public bool IsCustomServer
        {
            get { return CustomServers.Count > 0; }
        }

        public bool IsShowCustomServerName { get; private set; }

        public bool ServerPortEditable { get; private set; }

        /// <summary>
        /// The query parameters a shared video link carries: the edition's key, when asked for.
        /// </summary>
        public string GetMyFolderPublicShareParam(bool withCustomizedKey)
        {
            return withCustomizedKey && AppUIManager.IsCustomApp() ? "&customizedKey=" + Uri.EscapeDataString(VersionUtil.CustomerizedKey) : string.Empty;
        }

        /// <summary>
        /// The query parameters a shared schedule link carries: those of a video link, and whether
        /// the invitation shows how to join by phone.
        /// </summary>
        public string GetScheduleShareParam(bool withCustomizedKey, bool showPhoneJoin)
        {
            return GetMyFolderPublicShareParam(withCustomizedKey) + "&showPhoneJoin=" + (showPhoneJoin ? "true" : "false");
        }
    }
}
