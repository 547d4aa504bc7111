/*
 * Keeps the selected camera settings and the server address as JSON strings in the service's local
 * store. The singleton loads both camera records once, when first requested, and holds them in
 * memory. Each property setter replaces its record and writes it back at once. AddressInfo reads
 * the store anew on every get and falls back to the application configuration.
 */
using System;
using System.Configuration;
using VellaLix.Module.RestAPI;
using VellaLix.Service;
using VellaLix.Service.Types;
using VellaLix.Utils.Common;

namespace GalvelioClient.Service
{
    /// <summary>
    /// The camera chosen now and the one chosen before it.
    /// </summary>
    public class AppSettingsInfo
    {
        public string videoInID = string.Empty;
    }

    /// <summary>
    /// Application settings kept in the local store; each setter saves.
    /// </summary>
    public class DatabaseService
    {
        private const string AppSettingsKey = "AppSettingsInfo";
        private const string AppSettingsHistoryKey = "AppsettingsHistory";
        private const string AddressKey = "ServerAddress";

        private static readonly Lazy<DatabaseService> Lazy = new Lazy<DatabaseService>(() => new DatabaseService());

        private AppSettingsInfo appSettingsInfo;
        private AppSettingsInfo appsettingsHistory;

        public static DatabaseService GetService()
        {
            return Lazy.Value;
        }

        private DatabaseService()
        {
            // A key never written comes back as an empty string, which load turns into null, so a
            // fresh install starts with empty records.
            appSettingsInfo = load<AppSettingsInfo>(AppSettingsKey) ?? new AppSettingsInfo();
            appsettingsHistory = load<AppSettingsInfo>(AppSettingsHistoryKey) ?? new AppSettingsInfo();
        }

        public AppSettingsInfo AppSettingsInfo
        {
            get { return appSettingsInfo; }
            // Only assigning the property saves; changing a field of the returned object stays in
            // memory until the object is assigned again.
            set { appSettingsInfo = value; save(AppSettingsKey, value); }
        }

        public AppSettingsInfo AppsettingsHistory
        {
            get { return appsettingsHistory; }
            set { appsettingsHistory = value; save(AppSettingsHistoryKey, value); }
        }

        /// <summary>
        /// The saved server address, else the one in the application settings (ServerAddress,
        /// ServerHttpPort, ServerHttpsPort).
        /// </summary>
        public DBAddressInfo AddressInfo
        {
            get
            {
                var saved = load<DBAddressInfo>(AddressKey);
                if (saved != null)
                {
                    return saved;
                }
                // With no saved address, a missing port setting falls back to 80 or 443, and a
                // port setting that isn't a number makes int.Parse throw. Example: with no
                // ServerHttpsPort the port is 443, and RestUris then builds an https base URL on
                // port 443.
                string server = ConfigurationManager.AppSettings["ServerAddress"];
                return new DBAddressInfo
                {
                    mServerAddress = server,
                    mDisplayAddress = server,
                    mHttpPort = int.Parse(ConfigurationManager.AppSettings["ServerHttpPort"] ?? "80"),
                    mHttpsPort = int.Parse(ConfigurationManager.AppSettings["ServerHttpsPort"] ?? "443"),
                    isInDefaultPartition = server == GlobalDefs.TorreRaZoneServerAddress
                };
            }
        }

        private static T load<T>(string key) where T : class
        {
            string json = GalvelioServiceFactory.getGalvelioService().dbGetCommonStringInfo(key);
            return string.IsNullOrEmpty(json) ? null : JsonUtil.toObject<T>(json);
        }

        private static void save(string key, object value)
        {
            GalvelioServiceFactory.getGalvelioService().dbUpdateCommonStringInfo(key, JsonUtil.toJson(value));
        }
    }
}
