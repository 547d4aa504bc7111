namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// How the camera-or-microphone hint was closed.
    /// </summary>
    public enum HintWindowResult
    {
        CANCEL,
        GO_SETTING
    }
}
