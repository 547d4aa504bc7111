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
    /// The meeting server stand-in on a free port of this machine, with an account; tests that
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
            return Raised<RxHttpResult<LoginResponse>>(h => service.LoginResult += h, h => service.LoginResult -= h,
                () => service.restLogin(Address, account, password));
        }

        /// <summary>
        /// What the event passes on when the call makes the service raise it.
        /// </summary>
        public static T Raised<T>(Action<Action<T>> add, Action<Action<T>> remove, Action call)
        {
            var raised = new TaskCompletionSource<T>();
            Action<T> handler = r => raised.TrySetResult(r);
            add(handler);
            try
            {
                call();
                Assert.True(raised.Task.Wait(10000));
                return raised.Task.Result;
            }
            finally
            {
                remove(handler);
            }
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
