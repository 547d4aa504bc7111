// Stand-in for the vendor's native video SDK (see README): the engine keeps the state the client
// asks for (chosen devices, running cameras, preview mirroring, the current call) and raises the
// device-change, call-state and content-state events; it captures and sends no media.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;

namespace WinXYSDK
{
    public class MediaEngineManaged
    {
        /// <summary>
        /// The appSettings key that lists the cameras this stand-in offers, separated by ';'.
        /// </summary>
        public const string CamerasSetting = "WinXYSDK.Cameras";

        private string serverUrl;
        private readonly Dictionary<VideoCaptureOrdinalManaged, string> chosenCameras = new Dictionary<VideoCaptureOrdinalManaged, string>();
        private readonly HashSet<VideoCaptureOrdinalManaged> runningCameras = new HashSet<VideoCaptureOrdinalManaged>();
        private readonly Dictionary<VideoCaptureOrdinalManaged, bool> previewFlipping = new Dictionary<VideoCaptureOrdinalManaged, bool>();
        private VideoElements videoElements;
        private FileSystemWatcher configWatcher;
        private string cameraNames;

        public event Action<MediaDevTypeManaged, MediaDevEventManaged> MediaDeviceChanged;

        /// <summary>
        /// The call URL, and whether the call is now connected.
        /// </summary>
        public event Action<string, bool> CallStateChanged;

        public event Action<ContentStateInfoManaged> ContentStateChanged;

        /// <summary>
        /// serverUrl is the meeting server's root, where content is uploaded to.
        /// </summary>
        public void Init(string serverUrl)
        {
            this.serverUrl = serverUrl;
        }

        public string CurrentCallUrl { get; private set; }

        public bool CurrentCallContentOnly { get; private set; }

        public bool CurrentCallAudioMute { get; private set; }

        public bool CurrentCallVideoMute { get; private set; }

        public MediaDevInfoManaged[] GetVideoCaptureDevList()
        {
            if (configWatcher == null)
            {
                WatchCameras();
            }
            return (cameraNames ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => new MediaDevInfoManaged { devFriendlyName = name.Trim(), symbolicLink = "camera:" + name.Trim() })
                .ToArray();
        }

        /// <summary>
        /// Reads the cameras setting, and from now on a change of it in the program's config file
        /// raises MediaDeviceChanged, as plugging a camera in or out does with the real SDK.
        /// </summary>
        private void WatchCameras()
        {
            string file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            cameraNames = ReadCameraNames();
            configWatcher = new FileSystemWatcher(Path.GetDirectoryName(file), Path.GetFileName(file));
            configWatcher.Changed += OnConfigChanged;
            configWatcher.Created += OnConfigChanged;
            configWatcher.Renamed += OnConfigChanged;
            configWatcher.EnableRaisingEvents = true;
        }

        private void OnConfigChanged(object sender, FileSystemEventArgs e)
        {
            lock (configWatcher)
            {
                try
                {
                    string names = ReadCameraNames();
                    if (names == cameraNames)
                    {
                        return;
                    }
                    cameraNames = names;
                }
                catch (ConfigurationErrorsException)
                {
                    // The file is still being written; its last change event reads it whole.
                    return;
                }
            }
            MediaDeviceChanged?.Invoke(MediaDevTypeManaged.MEDIA_DEV_VIDEO_IN, MediaDevEventManaged.MEDIA_DEV_CHANGED);
        }

        /// <summary>
        /// The setting as the file holds it now; ConfigurationManager.AppSettings keeps what it read
        /// first under Mono.
        /// </summary>
        private static string ReadCameraNames()
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[CamerasSetting]?.Value;
        }

        public void ChooseDevice(ChooseDevParamManaged param)
        {
            chosenCameras[param.vidCapOrdinal] = param.symbolicLink;
        }

        public void StartCamera(VideoCaptureOrdinalManaged ordinal)
        {
            runningCameras.Add(ordinal);
        }

        public void StopCamera(VideoCaptureOrdinalManaged ordinal)
        {
            runningCameras.Remove(ordinal);
        }

        public void SetLocalPreviewFlipping(VideoCaptureOrdinalManaged ordinal, bool flip)
        {
            previewFlipping[ordinal] = flip;
        }

        /// <summary>
        /// The element a camera ordinal's video is shown in; the same one on every call.
        /// </summary>
        public FrameworkElement GetVideoElement(VideoCaptureOrdinalManaged ordinal)
        {
            if (videoElements == null)
            {
                videoElements = new VideoElements();
            }
            return videoElements.Get(ordinal);
        }

        /// <summary>
        /// Ends the current call, records the new one and reports it connected; a content-only call
        /// then asks for the screen content to be uploaded to the server.
        /// </summary>
        public void MakeCall(string callUrl, bool contentOnly, bool audioMute, bool videoMute)
        {
            DropCall();
            CurrentCallUrl = callUrl;
            CurrentCallContentOnly = contentOnly;
            CurrentCallAudioMute = audioMute;
            CurrentCallVideoMute = videoMute;
            CallStateChanged?.Invoke(callUrl, true);
            if (contentOnly)
            {
                ContentStateChanged?.Invoke(new ContentStateInfoManaged
                {
                    contentState = ContentStateManaged.ContentReceiveAttempt,
                    restUrl = serverUrl,
                    contentResourceId = Guid.NewGuid().ToString("N"),
                    contentKey = Guid.NewGuid().ToString("N")
                });
            }
        }

        public void DropCall()
        {
            string callUrl = CurrentCallUrl;
            if (callUrl == null)
            {
                return;
            }
            CurrentCallUrl = null;
            CallStateChanged?.Invoke(callUrl, false);
            ContentStateChanged?.Invoke(new ContentStateInfoManaged { contentState = ContentStateManaged.ContentIdle });
        }

        /// <summary>
        /// Kept apart from the engine so that the engine loads where WPF does not.
        /// </summary>
        private class VideoElements
        {
            private readonly Dictionary<VideoCaptureOrdinalManaged, VideoHWND> elements = new Dictionary<VideoCaptureOrdinalManaged, VideoHWND>();

            public FrameworkElement Get(VideoCaptureOrdinalManaged ordinal)
            {
                VideoHWND element;
                if (!elements.TryGetValue(ordinal, out element))
                {
                    element = new VideoHWND();
                    elements[ordinal] = element;
                }
                return element;
            }
        }
    }
}
