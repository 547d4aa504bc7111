namespace VellaLix.Service.Types
{
    /// <summary>
    /// The older per-account setting, whose camera and microphone choice LocalAppSetting takes
    /// over once.
    /// </summary>
    public class LocalSetting
    {
        public string account;
        public bool isCallDisableCamera;
        public bool isCallDisableMicrophone;

        public static LocalSetting DefaultSetting()
        {
            return new LocalSetting();
        }
    }
}
