namespace VellaLix.Service.Types
{
    /// <summary>
    /// Per-account application setting, saved under its Account.
    /// </summary>
    public class LocalAppSetting
    {
        public string Account { get; set; }

        public MicCameraConfig DefaultMicCameraConfig { get; set; } = new MicCameraConfig();
    }

    /// <summary>
    /// The microphone and camera state a call starts with, and the preview mirroring.
    /// </summary>
    public class MicCameraConfig
    {
        public bool IsSettingDisableCamera { get; set; }
        public bool IsSettingDisableMic { get; set; }
        public bool LocalVideoPreviewFlipping { get; set; }
        public bool IsUserChangedSetting { get; set; }
        public bool IsShownSetDefaultBeforeMeeting { get; set; }
        public long LastHintSetTime { get; set; }
        public bool IsMergeOldSetting { get; set; }
    }
}
