using System;
using System.IO;

namespace VellaLix.Utils.Common
{
    public class AppPathUtils
    {
        /// <summary>
        /// The folder of the local store and downloads, created on first use.
        /// </summary>
        public static string GetAppDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalvelioClient");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
