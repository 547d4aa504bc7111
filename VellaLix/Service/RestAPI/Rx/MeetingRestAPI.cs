/*
 * Wraps the meeting-related REST endpoints as Rx observables that yield RxHttpResult values. Each
 * method logs its call, asks the shared RestUris (handed to the base class and read as uris) for
 * the endpoint, builds an HttpGet, HttpPost or HttpPut with an optional body, and passes it to one
 * of three inherited helpers: typed object result, raw string result, or result with no data. Two
 * methods reshape the result with Select: GetAiUserProfile stamps the request ids onto the data,
 * and FaceSign reduces the body to its status field. Apart from uris no state is shared, and no
 * method needs to be called before another.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using VellaLix.Module.RestAPI;
using VellaLix.Service.RestAPI;
using VellaLix.Service.Types;
using VellaLix.Utils;
using VellaLix.Utils.http;
using VellaLix.Utils.Common;
using Newtonsoft.Json;

namespace VellaLix.Service.RestAPI.Rx
{
    public class MeetingRestAPI : RxRestAPI
    {
        /// <summary>
        /// The RestUris goes to the base class, where every method here reads it as uris to build
        /// its endpoint.
        /// </summary>
        public MeetingRestAPI(RestUris uris) : base(uris)
        {

        }

        public IObservable<RxHttpResult<CallUrlInfoResponse>> GetAnonymousCallUrlInfo(string shareCode)
        {
            Log.Info("GetAnonymousCallUrlInfo:" + shareCode);
            Uri uri = uris.getAnonymousCallUriInfo(shareCode);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<CallUrlInfoResponse>(get);
        }

        public IObservable<RxHttpResult<CallUrlInfoResponse>> GetCallUrlInfo(string number, bool isNeedUrlEncode = true, string encoding = "UTF-8")
        {
            // The number is written to the log through LogUtil.Base64Log rather than as plain
            // text, unlike most identifiers logged in this class.
            Log.Info("GetCallUrlInfo:" + LogUtil.Base64Log(number));

            if (isNeedUrlEncode)
            {
                // With the default arguments the one-argument UrlEncode overload is used, so "a b"
                // becomes "a+b". Any other encoding name goes through Encoding.GetEncoding, which
                // throws ArgumentException for a name it does not know.
                number = EncodingUTF8 == encoding ? System.Web.HttpUtility.UrlEncode(number) : System.Web.HttpUtility.UrlEncode(number, System.Text.Encoding.GetEncoding(encoding));
            }

            // The second argument to the URI builder is always an empty string here.
            var uri = uris.getCallUriInfo(number, "");
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<CallUrlInfoResponse>(get);
        }
        public IObservable<RxHttpResult<CallUrlInfoResponse>> GetCallUrlInfoById(string userId)
        {
            Log.Info(string.Format("GetCallUrlInfoById, userId:{0}", userId));
            var uri = uris.getCallUriInfoWithUserId(userId);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<CallUrlInfoResponse>(get);
        }

        public IObservable<RxHttpResult<CallUrlInfoResponse>> GetIncomingCallUrlInfo(string callUrl)
        {
            Log.Info(string.Format("GetIncomingCallUrlInfo:{0}", callUrl));
            var uri = uris.getIncomingCallUriInfo(callUrl);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<CallUrlInfoResponse>(get);
        }

        public IObservable<RxHttpResult<SignResponse>> ConfmgmtSign(SignVo vo)
        {
            // The request object is serialized twice, once for the Base64 log entry and once for
            // the POST body.
            Log.Info("ConfmgmtSign:" + LogUtil.Base64Log(JsonUtil.toJson(vo)));

            var uri = uris.getSoftSignUri();

            HttpPost post = new HttpPost(uri);
            post.setData(JsonUtil.toJson(vo));

            return GetObjectResultObservable<SignResponse>(post);
        }

        public IObservable<RxHttpResult<CloudMeetingRoom>> GetCloudMeetingConfig(string cloudMeetingNumber)
        {
            Log.Info(string.Format("GetCloudMeetingConfig,cloudMeetingNumber:{0}", cloudMeetingNumber));

            var uri = uris.getCloudMeetingRoomConfig(cloudMeetingNumber);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<CloudMeetingRoom>(get);
        }

        public IObservable<RxHttpResult<AiUserInfoResponse>> GetAiUserInfo(int userId)
        {
            Log.Info(string.Format("GetAiUserInfo, userIds:{0}", userId));

            var uri = uris.getAiUserInfo();

            HttpPost post = new HttpPost(uri);
            // The body is built by concatenation, and an int needs no quoting: userId 42 gives
            // {"id":42}.
            post.setData("{\"id\":" + userId + "}");

            return GetObjectResultObservable<AiUserInfoResponse>(post);
        }
        public IObservable<RxHttpResult<AiUserProfileResponse>> GetAiUserProfile(int userId, string imageId)
        {
            Log.Info(string.Format("GetAiUserProfile, userId:{0} imageId:{1}", userId, imageId));

            var uri = uris.getAiUserProfile(userId);

            HttpGet get = new HttpGet(uri);

            return GetObjectResultObservable<AiUserProfileResponse>(get)
                .Select(result =>
                {
                    // On a successful result the caller's userId and imageId are copied onto the
                    // response, so a subscriber can tell which request it belongs to. Error
                    // results pass through unchanged.
                    if (result.IsNoError())
                    {
                        result.Data.userId = userId;
                        result.Data.imageId = imageId;
                    }

                    return result;
                });
        }


        /// <summary>
        /// The data string is posted exactly as given. The response comes back as a raw string and
        /// is reduced below to its status value.
        /// </summary>
        public IObservable<RxHttpResult<string>> FaceSign(string data, int userId, bool isSilence)
        {
            var uri = uris.GetFaceSignUrl();

            Log.Info(string.Format("FaceSign, uri:{0}, data:{1}", uri.AbsolutePath, data));

            HttpPost post = new HttpPost(uri);
            post.setData(data);

            return GetStringResultObservable(post)
                .Select(result =>
                {
                    if (result.IsNoError())
                    {
                        if(null != result.Data)
                        {
                            // In silent mode the server body is replaced with an empty string
                            // before the parse step, so the caller does not receive that body.
                            if (isSilence)
                            {
                                Log.Info("FaceSign, silence sign don't invoke callback");
                                result.Data = string.Empty;
                            }

                            // The body is read as a flat string-to-string JSON map. For example,
                            // {"status":"ok"} leaves Data as "ok". Without a status key, Data
                            // keeps what it held before and a warning is logged.
                            var retMap = (Dictionary<string, string>)JsonUtil.toObject(result.Data, typeof(Dictionary<string, string>));
                            if (null != retMap && retMap.ContainsKey("status"))
                            {
                                result.Data = retMap["status"];
                            }
                            else
                            {
                                Log.Warn("FaceSign, handleFaceSign failed!");
                            }
                        }
                    }

                    return result;
                });
        }

        //取短连接
        public IObservable<RxHttpResult<VoteShortUrlResponse>> GetVoteShortUrl(string longUrl)
        {
            // The long URL is placed as-is between quotes in a hand-built JSON body of the form
            // {"longUrl":"..."}. The response type holds the short form.
            Log.Info(string.Format("GetVoteShortUrl, longUrl:{0}", longUrl));

            var uri = uris.getVoteUrl();

            HttpPost post = new HttpPost(uri);
            var data = "{\"longUrl\":\"" + longUrl + "\"}";
            post.setData(data);

            return GetObjectResultObservable<VoteShortUrlResponse>(post);
        }

        public IObservable<RxHttpResult<ShareConferenceInfoResponse>> GetShareConferenceInfo(string number)
        {
            Log.Info(string.Format("GetShareConferenceInfo: {0}", number));

            var uri = uris.getShareConference(number);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<ShareConferenceInfoResponse>(get);
        }

        public IObservable<RxHttpResult<Object>> ValidateCalleePassword(string number, string password, string scheduledEventId = "")
        {
            Log.Info(string.Format("ValidateCalleePassword, number={0}", number));

            var uri = uris.getValidatePwd();
            // The default body sends the number and password with type "passwd".
            // String.Format("{0}", x) turns a null argument into an empty string.
            string data = JsonConvert.SerializeObject(new { number = String.Format("{0}", number), password = String.Format("{0}", password), type = "passwd" });
            if (!string.IsNullOrEmpty(scheduledEventId))
            {
                // When a scheduled event id is given, the body is rebuilt with type "dating" and
                // no password field. The password argument is then ignored.
                data = JsonConvert.SerializeObject(new { number = String.Format("{0}", number), scheduledEventId = String.Format("{0}", scheduledEventId), type = "dating" });
            }

            // The check is sent as a PUT, and the result is an untyped Object.
            HttpPut put = new HttpPut(uri);
            put.setData(data);
            return GetObjectResultObservable<Object>(put);
        }

        public IObservable<RxHttpResult<RecordAuthor>> CheckRecordAuthor(string conferenceNumber)
        {
            Log.Info(String.Format("CheckRecordAuthor, conferenceNo: {0}", conferenceNumber));

            var uri = uris.getRecordAuthorUrl(conferenceNumber);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<RecordAuthor>(get);
        }

        public IObservable<RxHttpResult<ChargeStorage>> CheckChargeStorage(string recordingUrl)
        {
            Log.Info(String.Format("CheckChargeStorage, recordingUrl: {0}", recordingUrl));

            var uri = uris.getChargeStorageUrl(recordingUrl);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<ChargeStorage>(get);
        }

        public IObservable<RxHttpResult<Object>> HandsUp(string conferenceNumber)
        {
            Log.Info(String.Format("HandsUp, conferenceNumber: {0}", conferenceNumber));

            // HandsUp, HandsDown and EndSpeaking all send an empty POST. The conference number
            // travels only inside the URL built by RestUris.
            var uri = uris.getHandsUpUrl(conferenceNumber);
            HttpPost post = new HttpPost(uri);

            return GetObjectResultObservable<Object>(post);
        }

        public IObservable<RxHttpResult<Object>> HandsDown(string conferenceNumber)
        {
            Log.Info(String.Format("HandsDown, conferenceNumber: {0}", conferenceNumber));

            var uri = uris.getHandsDownUrl(conferenceNumber);
            HttpPost post = new HttpPost(uri);

            return GetObjectResultObservable<Object>(post);
        }

        public IObservable<RxHttpResult<Object>> EndSpeaking(string conferenceNumber)
        {
            Log.Info(String.Format("EndSpeaking, conferenceNumber: {0}", conferenceNumber));

            var uri = uris.getEndSpeakingUrl(conferenceNumber);
            HttpPost post = new HttpPost(uri);

            return GetObjectResultObservable<Object>(post);
        }

        public IObservable<RxHttpResult<MeetingRoomScheduledCallData>> GetOnlyScheduledCall(string meetingNumber)
        {
            Log.Info(String.Format("GetOnlyScheduledCall, meetingNumber:{0}", meetingNumber));

            var uri = uris.getOnlyScheduledCallUrl(meetingNumber);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<MeetingRoomScheduledCallData>(get);
        }

        public IObservable<RxHttpResult<bool>> SetCallHistory2Server(CallHistory callHistory)
        {
            var uri = uris.getCallHistoryUrl();
            // Call history is uploaded as a JSON PUT, and the response is read as a bool.
            HttpRequest request = new HttpPut(uri);
            string data = JsonUtil.toJson(callHistory);
            request.setData(data);

            // The null check on uri applies only to the log line. The URL is Base64-logged, while
            // the serialized history is logged in plain text.
            Log.Info(String.Format("SetCallHistory2Server,url:{0},data:{1}", LogUtil.Base64Log(uri != null ? uri.AbsoluteUri : null), data));

            return GetObjectResultObservable<bool>(request);
        }

        public IObservable<RxHttpResult<string>> GetCallHistory()
        {
            var uri = uris.GetCallhistoryEx();
            // The history is returned as an unparsed string, and decoding it is left to the
            // subscriber.
            Log.Info(String.Format("GetCallHistory:{0}", LogUtil.Base64Log(uri.AbsoluteUri)));

            HttpGet get = new HttpGet(uri);
            return GetStringResultObservable(get);
        }

        public IObservable<RxHttpResult<EndMeetingResponse>> EndMeeting(string meetingId, string callUri, string conferenceNo)
        {
            Log.Info(String.Format("EndMeeting, meetingId:{0}, callUri:{1}, conferenceNo:{2}", meetingId, callUri, conferenceNo));

            // All three identifiers go only into the URL. The POST itself carries no body.
            var uri = uris.GetEndMeetingUrl(meetingId, callUri, conferenceNo);
            HttpPost post = new HttpPost(uri);
            return GetObjectResultObservable<EndMeetingResponse>(post);
        }

        // Authorize record, returns RecordAuthor
        public IObservable<RxHttpResult<RecordAuthor>> CheckRecordAuth(string conferenceNo)
        {
            // This uses the same endpoint and result type as CheckRecordAuthor and differs only in
            // its log text.
            Log.Info(String.Format("--Check Record Auth-- vcNumber={0}", conferenceNo));

            var uri = uris.getRecordAuthorUrl(conferenceNo);
            HttpRequest request = new HttpGet(uri);
            return GetObjectResultObservable<RecordAuthor>(request);
        }

        // Charge Storage
        public IObservable<RxHttpResult<ChargeStorage>> CheckRecordChargeStorage(string recordingUrl)
        {
            // This uses the same endpoint and result type as CheckChargeStorage and differs only
            // in its log text.
            Log.Info(String.Format("<--checkChargeStorage--> recordingUrl:{0}", recordingUrl));

            var uri = uris.getChargeStorageUrl(recordingUrl);
            HttpRequest request = new HttpGet(uri);
            return GetObjectResultObservable<ChargeStorage>(request);
        }

        public IObservable<RxHttpResult<FraudKeysResponse>> GetFraudKeys()
        {
            Log.Info("GetFraudKeys");

            var uri = uris.GetFraudKeysUri();

            HttpRequest request = new HttpGet(uri);

            return GetObjectResultObservable<FraudKeysResponse>(request);
        }

        //会议host判断
        public IObservable<RxHttpResult<string>> CheckIfHost(string userId, string number, string scheduledMeetingId = "")
        {
            // The scheduled meeting id defaults to empty and is handed to the URI builder with the
            // user id and number. The answer comes back as a raw string for the caller to
            // interpret.
            Log.Info("CheckIfHost");

            var uri = uris.GetCheckIfHostUri(userId, number, scheduledMeetingId);

            HttpRequest request = new HttpGet(uri);

            return GetStringResultObservable(request);
        }

        public IObservable<RxHttpResult<string>> GetMeetingConflictInfo()
        {
            Log.Info("<--GetMeetingConflictInfo-->");

            // No parameters are sent. The endpoint alone decides which conflict information is
            // returned, and it comes back unparsed.
            var uri = uris.GetMeetingConflictInfoUri();

            HttpRequest request = new HttpGet(uri);

            return GetStringResultObservable(request);
        }

        public IObservable<RxHttpResult<CallUrlInfoResponse>> GetMeetingUserUrlInfo(string callUrl)
        {
            Log.Info(string.Format("GetMeetingUserUrlInfo:{0}", callUrl));

            // This shares its URI builder with GetIncomingCallUrlInfo, so both methods hit the
            // same endpoint with the same response type.
            var uri = uris.getIncomingCallUriInfo(callUrl);
            HttpGet get = new HttpGet(uri);
            return GetObjectResultObservable<CallUrlInfoResponse>(get);
        }

        public IObservable<RxHttpResult> RestFinishConflictConference(string meetingId)
        {
            Log.Info(String.Format("--RestFinishConflictConference-- meetingId:{0}", meetingId));

            var uri = uris.getFinishConflictConferenceUrl();

            // The meetingId argument is sent under the JSON key meetingNumber, for example
            // {"meetingNumber":"123"}.
            string jsonData = JsonConvert.SerializeObject(new { meetingNumber = string.Format("{0}", meetingId) });


            HttpPut put = new HttpPut(uri);
            put.setData(jsonData);
            // A result with no data is used, so subscribers learn only whether the PUT succeeded
            // or failed.
            return GetNoDataResultObservable(put);
        }
    }
}
