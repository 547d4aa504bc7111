/*
 * Calls MeetingRestAPI against the shared test server and, in one case, against an address where
 * nothing answers. Each call returns an observable. Wait from System.Reactive blocks until the
 * sequence completes and returns its last value, here a result that carries data, status code and
 * error state.
 */
using System.Reactive.Linq;
using VellaLix.Module.RestAPI;
using VellaLix.Service.RestAPI;
using VellaLix.Service.RestAPI.Rx;
using VellaLix.Service.Types;
using Xunit;

namespace Galvelio.Tests
{
    [Collection("server")]
    public class MeetingRestAPITests
    {
        private readonly ServerFixture fixture;

        public MeetingRestAPITests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CallUrlInfoResolvesAKnownNumberAndGivesAnErrorForAnUnknownOne()
        {
            var api = new MeetingRestAPI(new RestUris(fixture.Address));

            var known = api.GetCallUrlInfo("9001").Wait();
            // An unknown number gives an error result with status 404 and null data, not an
            // exception.
            var unknown = api.GetCallUrlInfo("555").Wait();

            Assert.True(known.IsNoError());
            Assert.Equal("9001", known.Data.number);
            Assert.Equal("room:9001", known.Data.callUrl);
            Assert.False(unknown.IsNoError());
            Assert.Equal(404, unknown.StatusCode);
            Assert.Null(unknown.Data);
        }

        [Fact]
        public void CallHistoryReturnsTheEntrySetBefore()
        {
            // The call-history endpoints need a signed-in session, so sign-in must happen before
            // the API object is used.
            Assert.True(fixture.SignIn("alice", "pw").IsNoError());
            var api = new MeetingRestAPI(new RestUris(fixture.Address));

            // The stored entry must then appear in the returned history, which comes back as a raw
            // JSON string.
            var stored = api.SetCallHistory2Server(new CallHistory { number = "9002", displayName = "Bob" }).Wait();
            var history = api.GetCallHistory().Wait();

            Assert.True(stored.Data);
            Assert.Contains("\"number\":\"9002\"", history.Data);
            Assert.Contains("\"displayName\":\"Bob\"", history.Data);
        }

        [Fact]
        public void AServerThatDoesNotAnswerGivesAnErrorResultNotAnException()
        {
            // Port 1 on the local host is expected to refuse the connection. The failure must
            // still come back as an error result with null data.
            var api = new MeetingRestAPI(new RestUris(new DBAddressInfo { mServerAddress = "127.0.0.1", mHttpPort = 1 }));

            var result = api.GetCallUrlInfo("9001").Wait();

            Assert.False(result.IsNoError());
            Assert.Null(result.Data);
        }
    }
}
