/*
 * Drives the service's sign-in and the follow-up calls against the shared test server. Results
 * arrive through service events rather than return values. ServerFixture.Raised is given the
 * event's subscribe and unsubscribe and the call that should raise it, and it gives back the
 * raised result. Sign-in must come first because the schedule and share-code calls rely on the
 * session it fills.
 */
using VellaLix.Module.RestAPI;
using VellaLix.Service;
using VellaLix.Service.Implement;
using VellaLix.Service.RestAPI;
using Xunit;

namespace Galvelio.Tests
{
    /// <summary>
    /// xUnit shares one ServerFixture across every class in the "server" collection and runs those
    /// classes one after another, so they all see the same server state.
    /// </summary>
    [Collection("server")]
    public class GalvelioServiceTests
    {
        private readonly ServerFixture fixture;
        private readonly GalvelioService service = GalvelioServiceFactory.getGalvelioService();

        public GalvelioServiceTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SignInKeepsTheUserAndTheirScheduleAndShareCodeFollow()
        {
            var login = fixture.SignIn("alice", "pw");

            Assert.True(login.IsNoError());
            Assert.Equal("10001", service.Session.loginData.userProfile.cellPhone);
            Assert.Equal("9001", service.Session.loginData.cloudMeetingRoom.meetingNumber);

            // Asking at 1000 yields meeting 9002, which starts at 2000. Asking at exactly 2000
            // yields no number, so a meeting that starts at the asked time is not returned.
            var next = ServerFixture.Raised<RxHttpResult<MeetingRoomScheduledCallData>>(
                h => service.MeetingSchedulerResult += h, h => service.MeetingSchedulerResult -= h, () => service.getMeetingScheduler(1000));
            var none = ServerFixture.Raised<RxHttpResult<MeetingRoomScheduledCallData>>(
                h => service.MeetingSchedulerResult += h, h => service.MeetingSchedulerResult -= h, () => service.getMeetingScheduler(2000));
            var code = ServerFixture.Raised<RxHttpResult<ShareCodeInfo>>(
                h => service.ShareCodeResult += h, h => service.ShareCodeResult -= h, () => service.restGetShareCodeInfo("10001"));

            Assert.Equal("9002", next.Data.conferenceNumber);
            Assert.Equal(2000, next.Data.startTime);
            Assert.Null(none.Data.conferenceNumber);
            Assert.False(string.IsNullOrEmpty(code.Data.shareCode));
            // The share code comes with a store duration that must lie between 1 and 300.
            Assert.InRange(code.Data.storeDuration, 1, 300);
        }

        [Fact]
        public void AFailedSignInRaisesTheError()
        {
            var login = fixture.SignIn("alice", "wrong");

            Assert.False(login.IsNoError());
            // A wrong password comes back as status 401, not as an exception.
            Assert.Equal(401, login.StatusCode);
        }

        [Fact]
        public void ACallBeforeSignInRaisesAnErrorInsteadOfThrowing()
        {
            // A service that has not signed in has no session login data. The history call must
            // still raise its event with an error result.
            var fresh = new GalvelioService();

            var history = ServerFixture.Raised<RxHttpResult<string>>(
                h => fresh.CallHistoryResult += h, h => fresh.CallHistoryResult -= h, () => fresh.restGetCallHistory());

            Assert.False(history.IsNoError());
            Assert.Null(fresh.Session.loginData);
        }
    }
}
