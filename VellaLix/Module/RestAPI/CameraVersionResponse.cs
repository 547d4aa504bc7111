namespace VellaLix.Module.RestAPI
{
    //检查是否有新固件
    public class CameraVersionResponse
    {
        public string platform;//平台
        public string type;//固件类型
        /// <summary>
        /// Versions and release time are ints, so compare latestVersion and minSupportVersion
        /// numerically, not as text.
        /// </summary>
        public int latestVersion;//最新版本
        public int releaseTime;//发布时间
        public string releaseNote;//release Notes
        public string appUrl;//工具下载连接
        public int minSupportVersion;//最低支持版本
        public string versionName;//显示版本
        public int versionCode;//内部版本
        public int devRevision;//开发版本
        /// <summary>
        /// md5 is kept as a string, unparsed.
        /// </summary>
        public string md5;
    }
}
