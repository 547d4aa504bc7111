/*
 * Gives the client one service object over three back ends: a key-value store of strings kept as
 * one JSON file, REST calls bound to the server chosen at sign-in, and the media engine. restLogin
 * must succeed before any other REST call works; until then request answers every call at once
 * with a not-signed-in error. Results reach callers only through events, so UI subscribers marshal
 * them to the dispatcher themselves. Media calls pass straight to the engine, and the content
 * manager is created with the first call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using log4net;
using VellaLix.Module.ContentMgr;
using VellaLix.Module.RestAPI;
using VellaLix.Service.RestAPI;
using VellaLix.Service.RestAPI.Rx;
using VellaLix.Service.Types;
using VellaLix.Utils.Common;
using VellaLix.Utils.http;
using WinXYSDK;

namespace VellaLix.Service.Implement
{
    /// <summary>
    /// What the screens call: the local store, the REST calls of the signed-in user, and the media
    /// engine. REST results arrive on a pool thread through the events below, an error result
    /// included; no call throws into its caller.
    /// </summary>
    public class GalvelioService : IContentSenderCallbacks
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(GalvelioService).Name);

        private const string DbFileName = "database.db";
        private const string CustomerConfigKey = "CustomerConfig";
        private const string NotSignedIn = "not signed in";

        private readonly string dbPath;
        /// <summary>
        /// An in-memory copy of the whole database.db file; reads come from here, and every write
        /// rewrites the file.
        /// </summary>
        private readonly Dictionary<string, string> store;
        private readonly Module.RestAPI.RestAPI session = new Module.RestAPI.RestAPI();
        private readonly MediaEngineManaged engine = new MediaEngineManaged();
        /// <summary>
        /// Null until a sign-in succeeds; request treats it as the signed-in marker.
        /// </summary>
        private MeetingRestAPI restApi;
        private ContentMgr contentMgr;

        public event Action<RxHttpResult<LoginResponse>> LoginResult;
        public event Action<RxHttpResult<string>> CallHistoryResult;
        public event Action<RxHttpResult<CallUrlInfoResponse>> CallUrlInfoResult;
        public event Action<RxHttpResult<ShareCodeInfo>> ShareCodeResult;
        public event Action<RxHttpResult<MeetingRoomScheduledCallData>> MeetingSchedulerResult;

        public event Action<MediaDevTypeManaged, MediaDevEventManaged> MediaDeviceChanged
        {
            // Subscribers are attached to the engine itself, so they run on whatever thread the
            // engine raises them on.
            add { engine.MediaDeviceChanged += value; }
            remove { engine.MediaDeviceChanged -= value; }
        }

        public GalvelioService()
        {
            dbPath = Path.Combine(AppPathUtils.GetAppDataPath(), DbFileName);
            // A missing file, or JSON that parses to null, starts the store empty.
            store = File.Exists(dbPath)
                ? JsonUtil.toObject<Dictionary<string, string>>(File.ReadAllText(dbPath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
            engine.CallStateChanged += (callUrl, connected) => log.Info("call " + (connected ? "connected" : "ended"));
            // Before the first MakeCall there is no content manager, so content state changes are
            // dropped.
            engine.ContentStateChanged += info => contentMgr?.onPictureSharingStateChanged(info);
        }

        /// <summary>
        /// The signed-in session: its loginData is the sign-in answer, null before sign-in.
        /// </summary>
        public Module.RestAPI.RestAPI Session
        {
            get { return session; }
        }

        #region local store

        /// <summary>
        /// The stored string, or an empty one for a key never written.
        /// </summary>
        public string dbGetCommonStringInfo(string key)
        {
            // Locked like the writes, so a read never meets the dictionary in the middle of an
            // update.
            lock (store)
            {
                string value;
                return store.TryGetValue(key, out value) ? value : string.Empty;
            }
        }

        public void dbUpdateCommonStringInfo(string key, string value)
        {
            lock (store)
            {
                store[key] = value;
                // The file is written inside the lock, so two writers can't interleave their
                // files.
                File.WriteAllText(dbPath, JsonUtil.toJson(store));
            }
        }

        public string dbGetCustomerConfig()
        {
            return dbGetCommonStringInfo(CustomerConfigKey);
        }

        public void dbUpdateCustomerConfig(DBCustomerInfo info)
        {
            // The info is stored as a JSON string under CustomerConfig, in the same store the
            // common keys use.
            dbUpdateCommonStringInfo(CustomerConfigKey, JsonUtil.toJson(info));
        }

        #endregion

        #region REST

        /// <summary>
        /// Signs in on the given server; from then on every REST call goes there with the user's
        /// security key, and RestAPI.loginData holds the answer.
        /// </summary>
        public void restLogin(DBAddressInfo server, string account, string password)
        {
            var api = new MeetingRestAPI(new RestUris(server));
            HttpPost post = new HttpPost(api.uris.getLoginUri());
            // The anonymous type's members are named account and password after the variables.
            post.setData(JsonUtil.toJson(new { account, password }));
            api.GetObjectResultObservable<LoginResponse>(post).Subscribe(new XyObserver<RxHttpResult<LoginResponse>>(result =>
            {
                if (result.IsNoError())
                {
                    // On success the steps run in this order: the answer is kept, the security key
                    // header is set for later requests, the engine starts on the server's base
                    // URL, and only then does restApi point to this server. This way no call
                    // through request goes out before the header is in place.
                    session.loginData = result.Data;
                    HttpRequest.SetAdditionalHeader("X-Security-Key", result.Data.securityKey);
                    engine.Init(api.uris.BaseUrl);
                    restApi = api;
                }
                // Raised for failures too; a failed sign-in leaves the previous server and session
                // in place.
                LoginResult?.Invoke(result);
            }));
        }

        public void restGetCallHistory()
        {
            request(api => api.GetCallHistory(), r => CallHistoryResult?.Invoke(r));
        }

        /// <summary>
        /// Adds a call to the user's history, then fetches the history again.
        /// </summary>
        public void restSetCallHistory(CallHistory callHistory)
        {
            request(api => api.SetCallHistory2Server(callHistory), r =>
            {
                // An error from the save raises nothing, and no history refresh follows.
                if (r.IsNoError())
                {
                    restGetCallHistory();
                }
            });
        }

        public void restGetCallUrlInfo(string number, bool isNeedUrlEncode)
        {
            request(api => api.GetCallUrlInfo(number, isNeedUrlEncode), r => CallUrlInfoResult?.Invoke(r));
        }

        public void restGetShareCodeInfo(string number)
        {
            request(api => api.GetObjectResultObservable<ShareCodeInfo>(new HttpGet(api.uris.getShareCodeUri(number))),
                r => ShareCodeResult?.Invoke(r));
        }

        /// <summary>
        /// The user's next scheduled meeting after the time, in milliseconds since the Unix epoch.
        /// </summary>
        public void getMeetingScheduler(long time)
        {
            request(api => api.GetObjectResultObservable<MeetingRoomScheduledCallData>(new HttpGet(api.uris.getNextScheduledMeetingUri(time))),
                r => MeetingSchedulerResult?.Invoke(r));
        }

        private void request<T>(Func<MeetingRestAPI, IObservable<RxHttpResult<T>>> call, Action<RxHttpResult<T>> raise)
        {
            // Read once into a local, so the check and the call use the same server even if a
            // sign-in replaces it meanwhile.
            MeetingRestAPI api = restApi;
            if (api == null)
            {
                // This error is raised synchronously on the caller's thread, unlike the results
                // that come from the server.
                raise(new RxHttpResult<T> { Error = NotSignedIn });
                return;
            }
            call(api).Subscribe(new XyObserver<RxHttpResult<T>>(raise));
        }

        #endregion

        #region media

        public MediaDevInfoManaged[] GetVideoCaptureDevList()
        {
            return engine.GetVideoCaptureDevList();
        }

        public void ChooseMediaDev(ChooseDevParamManaged param)
        {
            engine.ChooseDevice(param);
        }

        public void StartCamera(VideoCaptureOrdinalManaged parameter)
        {
            engine.StartCamera(parameter);
        }

        public void StopCamera(VideoCaptureOrdinalManaged parameter)
        {
            engine.StopCamera(parameter);
        }

        public FrameworkElement getVideoElement4Camera(VideoCaptureOrdinalManaged parameter)
        {
            return engine.GetVideoElement(parameter);
        }

        public void SetLocalPreviewFlipping(VideoCaptureOrdinalManaged parameter, bool flip)
        {
            engine.SetLocalPreviewFlipping(parameter, flip);
        }

        /// <summary>
        /// Places a call; a content-only call shares the screen, through the content manager made
        /// on the first call.
        /// </summary>
        public void MakeCall(string callUrl, bool contentOnly, bool audioMute, bool videoMute)
        {
            if (contentMgr == null)
            {
                // Made with the session and with this service as its callbacks, whose
                // onContentSendLargeDelayDetected implements IContentSenderCallbacks.
                contentMgr = new ContentMgr(session, this);
            }
            engine.MakeCall(callUrl, contentOnly, audioMute, videoMute);
        }

        public void EndCall()
        {
            engine.DropCall();
        }

        public void onContentSendLargeDelayDetected(long delay)
        {
            log.Warn("content send delayed " + delay + " ms");
        }

        #endregion
    }
}
