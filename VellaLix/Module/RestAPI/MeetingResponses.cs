namespace VellaLix.Module.RestAPI
{
    // Request and response bodies of MeetingRestAPI calls that no code of the client reads.
    public class SignVo { }
    public class SignResponse { }
    public class AiUserInfoResponse { }
    public class VoteShortUrlResponse { }
    public class ShareConferenceInfoResponse { }
    public class RecordAuthor { }
    public class ChargeStorage { }
    public class EndMeetingResponse { }
    public class AccountStatus { }

    public class AiUserProfileResponse
    {
        public int userId;
        public string imageId;
    }
}
