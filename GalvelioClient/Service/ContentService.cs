using System;
using System.Collections.Generic;
using GalvelioClient.Model;
using VellaLix.Service;

namespace GalvelioClient.Service
{
    /// <summary>
    /// The media file being shared into a call, and the play list it comes from.
    /// </summary>
    public class ContentService
    {
        private static readonly Lazy<ContentService> Lazy = new Lazy<ContentService>(() => new ContentService());

        public static ContentService GetService()
        {
            return Lazy.Value;
        }

        public string MediaSharingFileName { get; set; } = string.Empty;

        public string MediaSharingFilePath { get; set; } = string.Empty;

        public List<MediaFileInfo> MediaFilePlayList { get; set; } = new List<MediaFileInfo>();

        /// <summary>
        /// Stops sharing the media file, which ends its content call.
        /// </summary>
        public void StopMediaFile()
        {
            if (!string.IsNullOrEmpty(MediaSharingFilePath))
            {
                GalvelioServiceFactory.getGalvelioService().EndCall();
            }
        }
    }
}
