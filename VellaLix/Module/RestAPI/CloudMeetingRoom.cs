/*
 * Carries the user's cloud meeting room number from the sign-in answer.
 */
namespace VellaLix.Module.RestAPI
{
    public class CloudMeetingRoom
    {
        public string meetingNumber;
    }
}
