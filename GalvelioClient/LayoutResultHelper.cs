/*
 * Static helpers that inspect a layout result from the SDK by scanning its layoutInfos list for a
 * content session, an element in the no-detector video state, or an element with a non-zero
 * feccOri value. Every method treats a null argument as "not found", returning false or null
 * instead of throwing.
 */
using WinXYSDK;

namespace GalvelioClient
{
    public class LayoutResultHelper
    {
        public static bool IsContentExist(UILayoutResultManaged mStreamInfo)
        {
            bool ret = false;
            if(mStreamInfo != null)
            {
                // The loop stops at the first content element; an empty layoutInfos list leaves
                // the result false.
                foreach (var layout in mStreamInfo.layoutInfos)
                {
                    if(layout.sessionType == AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the first content element in list order, so with two content entries the second
        /// is never returned; null means the input was null or held no content.
        /// </summary>
        public static UILayoutResultElementManaged GetContentElement(UILayoutResultManaged mStreamInfo)
        {
            if (mStreamInfo != null)
            {
                foreach (var layout in mStreamInfo.layoutInfos)
                {
                    if (layout.sessionType == AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT)
                    {
                        return layout;
                        
                    }
                }
            }
            return null;
        }



        public static bool IsNoDecoderElementExist(UILayoutResultManaged mStreamInfo)
        {
            bool ret = false;
            if (mStreamInfo != null)
            {
                foreach (var layout in mStreamInfo.layoutInfos)
                {
                    // One element in the no-detector state is enough to make the whole result
                    // true.
                    if (layout.layoutState == LayoutVideoStateManaged.LAYOUT_VIDEO_STATE_NODETECTOR)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        public static bool IsFeccEnable(UILayoutResultManaged mStreamInfo)
        {
            bool ret = false;
            if (mStreamInfo != null)
            {
                foreach (var layout in mStreamInfo.layoutInfos)
                {
                    // Any non-zero feccOri counts, whatever its sign or value, so a layout with
                    // values 0, 0, 2 returns true.
                    if (layout.feccOri != 0)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        public static bool IsContent(UILayoutResultElementManaged element)
        {

            if (element != null)
            {
                // Checks a single element, unlike IsContentExist, which scans a whole layout
                // result.
                return element.sessionType == AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT;
            }
            return false;
        }

    }
}
