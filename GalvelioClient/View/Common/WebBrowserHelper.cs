using System.Diagnostics;

namespace GalvelioClient.View.Common
{
    public class WebBrowserHelper
    {
        /// <summary>
        /// Clears the browser's temporary internet files.
        /// </summary>
        public static void ClearCache()
        {
            Process.Start("RunDll32.exe", "InetCpl.cpl,ClearMyTracksByProcess 8");
        }
    }
}
