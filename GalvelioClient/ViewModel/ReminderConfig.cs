using System;
using VellaLix.Utils.Common;

namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// confAuxProperties is kept as raw text rather than as a ConfAuxProperties object.
    /// </summary>
    public class ReminderConfig
    {
        /// <summary>
        /// 会议辅助属性
        /// </summary>
        public String confAuxProperties { get; set; }

        /// <summary>
        /// 会议锁定状态
        /// </summary>
        public waitingRoomProp waitingRoomProps {get; set;}
    }

    /// <summary>
    /// All flags are strings, so compare them with "0" and "1". watermark uses the codes in
    /// WatermarkType.
    /// </summary>
    public class ConfAuxProperties 
    {
        // 会议是否强制视频0:表示否 1：表示是
        public string forceVideoOn { get; set; }

        /// <summary>
        /// 进出提示音
        /// </summary>
        //进出会场是否开启提示音0:表示关闭 1:表示开启
        public string inoutReminder { get; set; }

        /// <summary>
        /// 水印状态 0:表示未开启 1:明文 2 密文 3 同时开启明文和密文
        /// </summary>
        public string watermark { get; set; }

    }
}
