namespace VellaLix.Utils.Common
{
    public class ErrorCode
    {
        /// <summary>
        /// The language that server error messages are shown in.
        /// </summary>
        public enum ErrorCodeLanguage
        {
            ZhCn,
            ZhTw,
            Eng
        }
    }
}
