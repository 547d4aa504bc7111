namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// 会议锁定属性
    /// </summary>
    public class waitingRoomProp
    { 
        /// <summary>
        /// 是否锁定会议
        /// </summary>
        //0:锁定 -1:youzhuchiren jiesuo
        public string reason { get; set; }

        /// <summary>
        /// Held as an int, while reason stays a string code.
        /// </summary>
        public int waitingState { get; set; } 
    }
}
