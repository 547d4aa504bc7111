namespace GalvelioClient
{
    /// <summary>
    /// The main window's page groups.
    /// </summary>
    public enum MainWindowRoute
    {
        ConferencesPage,
        SettingsPage,
        ShareCenterPage
    }

    /// <summary>
    /// The pages of the conferences group: join, share the screen, one's own meeting room.
    /// </summary>
    public enum ConfPageRoute
    {
        ConfAddPage,
        ConfShareScreen,
        ConfMeetingRoom
    }

    public enum SetPageRoute
    {
        SetVideoPage
    }

    public enum EDeviceType
    {
        EDTUnknown,
        EDTCloudMeetingRoom,
        EDTH323,
        EDTAPP,
        EDTGalvelio,
        EDTBRUCE,
        EDTTVBOX
    }

    public enum CallType
    {
        CALL_NONE
    }

    public enum WindowMode
    {
    }
}
