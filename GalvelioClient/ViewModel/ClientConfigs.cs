/*
 * Holds client feature switches as public fields. Whiteboard, call recovery display and
 * do-not-disturb while hosting default to on.
 */
namespace GalvelioClient.ViewModel
{
    public class ClientConfigs
    {
        public bool enableAutoAnswer = false;
        public bool enableNotDisturbIncall = false;
        public bool enableWhiteboard = true;
        public bool enableCallRecovery = false;
        public bool showCallRecovery = true;
        public bool enableNotDisturbInHosting = true;
    }
}
