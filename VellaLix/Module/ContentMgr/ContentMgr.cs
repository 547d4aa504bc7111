/*
 * Links content sharing state changes to a ContentSender. Entering ContentReceiveAttempt starts
 * sending to the URL, resource and key carried in the state info, and any other state stops it.
 */
using System;
using VellaLix.Module.RestAPI;

using WinXYSDK;
using log4net;
using System.Drawing;

namespace VellaLix.Module.ContentMgr
{
    public class ContentMgr
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ContentMgr).Name);
        private VellaLix.Module.CTX.ContentSender mSender;
        private ContentStateManaged mState;
        private VellaLix.Module.RestAPI.RestAPI mRestAPI;
        public ContentMgr(VellaLix.Module.RestAPI.RestAPI restAPI, IContentSenderCallbacks callbacks)
        {
            mRestAPI = restAPI;
            mSender = new VellaLix.Module.CTX.ContentSender(callbacks);
            mState = ContentStateManaged.ContentIdle;
        }

        public void shutdown()
        {
            mSender.shutdown();
        }

        ~ContentMgr()
        {
        }

        public void setSelectScreenRect(Rectangle rect) {
            mSender.setSelectScreenRect(rect);
        }

        /// <summary>
        /// Only a transition into ContentReceiveAttempt starts the sender, so a repeated
        /// ContentReceiveAttempt leaves it running untouched. A null info is ignored, and mState is
        /// left unchanged.
        /// </summary>
        public void onPictureSharingStateChanged(ContentStateInfoManaged info)
        {
            if (info == null)
            {
                return;
            }

            if (ContentStateManaged.ContentReceiveAttempt == info.contentState)
            {
                if (ContentStateManaged.ContentReceiveAttempt != mState){
                    string userid = string.Empty;
                    // Any failure while reading the logged-in user's id falls back to an empty id,
                    // which ContentSender treats as no user_id parameter.
                    try {
                        userid = string.Format("{0}", this.mRestAPI.loginData.userProfile.id);
                    } catch(Exception){
                        userid = string.Empty;
                    }

                    mSender.start(info.restUrl, info.contentResourceId, info.contentKey, userid);
                }
            }
            else
            {
                mSender.shutdown();
            }
            mState = info.contentState;
        }
    }
}
