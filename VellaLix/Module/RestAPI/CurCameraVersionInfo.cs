/*
 * Plain data holder for a camera's name, device type, current version text and model.
 */
namespace VellaLix.Module.RestAPI
{
    public class CurCameraVersionInfo
    {
        public string devname;//摄像头名字
        public string devtype;//设备类型
        public string versioninfo;//当前版本信息
        public string device_model; //设备机型
         
    }
}
