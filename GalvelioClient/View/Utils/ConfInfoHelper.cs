/*
 * Static helpers that read a conference info object, giving zero or false when it is null.
 */
using WinXYSDK;

namespace GalvelioClient.View.Utils
{
    public class ConfInfoHelper
    {
        public static int GetPeopleStreamCount(ConfInfoManaged confInfo)
        {
            int peopleStreamCount = 0;
            if (confInfo != null)
            {
                // The count is cast to int as is.
                peopleStreamCount = (int)confInfo.displayableEpCount;
            }
            return peopleStreamCount;
        }
 
        public static bool IsContentExist(ConfInfoManaged confInfo)
        {
            bool ret = false;
            if (confInfo != null)
            {
                // Only the first content session decides the result. It counts as content only if
                // its endpointCount is non-zero, and later content sessions are never checked.
                foreach (var session in confInfo.sessionInfos)
                {
                    if (session.sessionType == AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT)
                    {
                        ret = session.endpointCount != 0;
                        break;
                    }
                }
            }
            return ret;
        }
    }
}
