namespace VellaLix.Module.ContentMgr
{
    public interface IContentSenderCallbacks
    {
        /// <summary>
        /// A content post took longer than the warning delay, in milliseconds.
        /// </summary>
        void onContentSendLargeDelayDetected(long delay);
    }
}
