using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MeetingServer;
using VellaLix.Module.RestAPI;
using VellaLix.Service;
using VellaLix.Service.RestAPI;
using VellaLix.Service.Types;
using Xunit;

namespace Galvelio.Tests
{
    /// <summary>
    /// The meeting server stand-in on a free port of this machine, with two accounts; tests that
    /// use it run one at a time, since the service and its sign-in are shared.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly Server Server;
        public readonly DBAddressInfo Address;

        public ServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new Server(port);
            Server.AddAccount(new Account { Name = "alice", Password = "pw", DisplayName = "Alice", Number = "10001", MeetingRoom = "9001" });
            Server.AddAccount(new Account { Name = "bob", Password = "pw", DisplayName = "Bob", Number = "10002", MeetingRoom = "9002", Enterprise = true });
            Server.AddSchedule("alice", "9002", 2000);
            Server.Start();
            Address = new DBAddressInfo { mServerAddress = "127.0.0.1", mHttpPort = port };
        }

        /// <summary>
        /// Signs the shared service in, as the program does at start, and returns the answer.
        /// </summary>
        public RxHttpResult<LoginResponse> SignIn(string account, string password)
        {
            var service = GalvelioServiceFactory.getGalvelioService();
            var answer = new TaskCompletionSource<RxHttpResult<LoginResponse>>();
            Action<RxHttpResult<LoginResponse>> handler = r => answer.TrySetResult(r);
            service.LoginResult += handler;
            service.restLogin(Address, account, password);
            Assert.True(answer.Task.Wait(10000));
            service.LoginResult -= handler;
            return answer.Task.Result;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
