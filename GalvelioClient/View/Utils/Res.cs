using System.Windows;
using System.Windows.Media.Imaging;

namespace GalvelioClient.View.Utils
{
    /// <summary>
    /// The application's resources by key; null for a key that is not there.
    /// </summary>
    public class Res
    {
        public static string GetString(string key)
        {
            return Application.Current?.TryFindResource(key) as string;
        }

        public static BitmapImage GetBitmapImage(string key)
        {
            return Application.Current?.TryFindResource(key) as BitmapImage;
        }

        public static T[] GetArray<T>(string key)
        {
            return Application.Current?.TryFindResource(key) as T[];
        }
    }
}
