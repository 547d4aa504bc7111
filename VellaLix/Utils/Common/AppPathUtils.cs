using System;
using System.Configuration;
using System.IO;

namespace VellaLix.Utils.Common
{
    public class AppPathUtils
    {
        /// <summary>
        /// The folder of the local store and downloads, created on first use; a private build
        /// (the setting IsPub false) keeps its data in the Private folder below it.
        /// </summary>
        public static string GetAppDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalvelioClient");
            if (ConfigurationManager.AppSettings["IsPub"] == "false")
            {
                path = Path.Combine(path, "Private");
            }
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
