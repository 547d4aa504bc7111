/*
 * Carries the signed-in user's profile; cellPhone serves as the user's number.
 */
namespace VellaLix.Module.RestAPI
{
    public class UserProfile
    {
        public long id;
        public string displayName;
        public string cellPhone;
        public string profilePicture;
    }
}
