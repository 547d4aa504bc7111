namespace VellaLix.Module.ContentMgr
{
    public interface IContentSenderCabllbacks
    {
        /// <summary>
        /// A content post took longer than the warning delay, in milliseconds.
        /// </summary>
        void onContentSendLargeDelayDetected(long delay);
    }
}
