/*
 * Keeps user portraits in the app-data folder, one file per URL, and hands back a bitmap for a
 * URL. The singleton's getPortrait returns the stored file when it exists. Otherwise it starts a
 * download into that file path and returns the shared default contact image, so a caller shows the
 * default now and asks again once onDownloaded reports the file.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using VellaLix.Utils.Common;

namespace GalvelioClient.Control
{
    /// <summary>
    /// Portraits, downloaded once into the app-data folder.
    /// </summary>
    public class PortraitMgr
    {
        private static readonly Lazy<PortraitMgr> Lazy = new Lazy<PortraitMgr>(() => new PortraitMgr());
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PortraitMgr).Name);

        public static PortraitMgr getInstance()
        {
            return Lazy.Value;
        }

        /// <summary>
        /// The portrait downloaded before, else the default one; in that case the URL is downloaded
        /// and onDownloaded gets the URL and the local file when it is there.
        /// </summary>
        public BitmapImage getPortrait(string url, Action<string, string> onDownloaded)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // The file name comes from the URL's MD5 hash as 32 hex digits without dashes, so
                // the same URL always maps to the same file and the URL's own characters never
                // reach the path.
                string hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", string.Empty);
                string file = Path.Combine(AppPathUtils.GetAppDataPath(), "portrait_" + hash);
                if (File.Exists(file))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad reads the whole file at EndInit, so the image doesn't keep the file
                    // open.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri(file, UriKind.Absolute);
                    image.EndInit();
                    return image;
                }
                var client = new WebClient();
                client.DownloadFileCompleted += (s, e) =>
                {
                    if (e.Error == null)
                    {
                        onDownloaded(url, file);
                    }
                    else
                    {
                        log.Warn("portrait download failed: " + e.Error.Message);
                        // Removing the partly written file keeps File.Exists false, so the next
                        // call downloads again instead of loading a broken image.
                        File.Delete(file);
                    }
                };
                client.DownloadFileAsync(new Uri(url), file);
            }
            return (BitmapImage)Application.Current.FindResource("imageDefaulContact");
        }
    }
}
