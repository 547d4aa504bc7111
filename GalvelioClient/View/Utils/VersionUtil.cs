using System.Configuration;

namespace GalvelioClient.View.Utils
{
    /// <summary>
    /// The edition, from the application settings: CustomerizedKey names a customer edition
    /// (empty for the stock one), IsPub marks a public build.
    /// </summary>
    public class VersionUtil
    {
        public static string CustomerizedKey
        {
            get { return ConfigurationManager.AppSettings["CustomerizedKey"] ?? string.Empty; }
        }

        public static bool IsPub
        {
            get { return ConfigurationManager.AppSettings["IsPub"] != "false"; }
        }
    }
}
