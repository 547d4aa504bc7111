/*
 * Turns the saved server address into absolute REST URIs. The constructor fixes the scheme, host
 * and port once. Every getter appends the common API prefix, a path and, where needed, query
 * values escaped by esc. baseUrl never changes after construction, so GalvelioService builds a new
 * instance for each sign-in.
 */
using System;
using VellaLix.Service.Types;

namespace VellaLix.Service.RestAPI
{
    /// <summary>
    /// Builds every REST URI from the saved server address: https on the https port when one is
    /// set, else http on the http port.
    /// </summary>
    public class RestUris
    {
        private const string Api = "/api/rest/v1";

        private readonly string baseUrl;

        public RestUris(DBAddressInfo address)
        {
            baseUrl = address.mHttpsPort > 0
                ? string.Format("https://{0}:{1}", address.mServerAddress, address.mHttpsPort)
                : string.Format("http://{0}:{1}", address.mServerAddress, address.mHttpPort);
        }

        /// <summary>
        /// The server root, which content uploads go to.
        /// </summary>
        public string BaseUrl
        {
            get { return baseUrl; }
        }

        private Uri uri(string pathAndQuery)
        {
            return new Uri(baseUrl + Api + pathAndQuery);
        }

        private static string esc(object value)
        {
            // Formatting first turns null into an empty string and a number into its text.
            // Escaping then turns characters such as & into %26, a space into %20 and / into %2F,
            // so a value can't break the query or split a path segment.
            return Uri.EscapeDataString(string.Format("{0}", value));
        }

        public Uri getLoginUri() { return uri("/user/login"); }

        /// <summary>
        /// The number is put in as given: the caller has URL-encoded it.
        /// </summary>
        public Uri getCallUriInfo(string number, string extId) { return uri("/calluri/info?number=" + number + "&extId=" + esc(extId)); }

        public Uri getAnonymousCallUriInfo(string shareCode) { return uri("/calluri/anonymous?shareCode=" + esc(shareCode)); }

        public Uri getCallUriInfoWithUserId(string userId) { return uri("/calluri/user?userId=" + esc(userId)); }

        public Uri getIncomingCallUriInfo(string callUrl) { return uri("/calluri/incoming?callUrl=" + esc(callUrl)); }

        /// <summary>
        /// getCallHistoryUrl and GetCallhistoryEx build the same URI.
        /// </summary>
        public Uri getCallHistoryUrl() { return uri("/callhistory"); }

        public Uri GetCallhistoryEx() { return uri("/callhistory"); }

        public Uri getShareCodeUri(string number) { return uri("/sharecode?number=" + esc(number)); }

        /// <summary>
        /// The time goes in unescaped, as the digits of the long.
        /// </summary>
        public Uri getNextScheduledMeetingUri(long time) { return uri("/meeting/schedule/next?time=" + time); }

        public Uri getSoftSignUri() { return uri("/conference/sign"); }

        public Uri getCloudMeetingRoomConfig(string number) { return uri("/meetingroom/" + esc(number) + "/config"); }

        public Uri getAiUserInfo() { return uri("/ai/user"); }

        /// <summary>
        /// The user id sits in the path as plain digits.
        /// </summary>
        public Uri getAiUserProfile(int userId) { return uri("/ai/user/" + userId + "/profile"); }

        public Uri GetFaceSignUrl() { return uri("/ai/facesign"); }

        public Uri getVoteUrl() { return uri("/shorturl"); }

        public Uri getShareConference(string number) { return uri("/conference/share?number=" + esc(number)); }

        public Uri getValidatePwd() { return uri("/conference/password/validate"); }

        public Uri getRecordAuthorUrl(string conferenceNumber) { return uri("/record/author?conferenceNumber=" + esc(conferenceNumber)); }

        public Uri getChargeStorageUrl(string recordingUrl) { return uri("/record/storage?recordingUrl=" + esc(recordingUrl)); }

        public Uri getHandsUpUrl(string conferenceNumber) { return uri("/conference/" + esc(conferenceNumber) + "/handsup"); }

        public Uri getHandsDownUrl(string conferenceNumber) { return uri("/conference/" + esc(conferenceNumber) + "/handsdown"); }

        public Uri getEndSpeakingUrl(string conferenceNumber) { return uri("/conference/" + esc(conferenceNumber) + "/endspeaking"); }

        public Uri getOnlyScheduledCallUrl(string meetingNumber) { return uri("/meetingroom/" + esc(meetingNumber) + "/scheduled"); }

        public Uri GetEndMeetingUrl(string meetingId, string callUri, string conferenceNo)
        {
            // All three values are escaped, so an empty one gives an empty parameter rather than a
            // missing one.
            return uri("/meeting/end?meetingId=" + esc(meetingId) + "&callUri=" + esc(callUri) + "&conferenceNo=" + esc(conferenceNo));
        }

        public Uri GetFraudKeysUri() { return uri("/fraud/keys"); }

        public Uri GetCheckIfHostUri(string userId, string number, string scheduledMeetingId)
        {
            return uri("/conference/host?userId=" + esc(userId) + "&number=" + esc(number) + "&scheduledMeetingId=" + esc(scheduledMeetingId));
        }

        public Uri GetMeetingConflictInfoUri() { return uri("/meeting/conflict"); }

        public Uri getFinishConflictConferenceUrl() { return uri("/meeting/conflict/finish"); }
    }
}
