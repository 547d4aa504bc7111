// Stand-in for the meeting server (see README): run it on this machine and point the client's
// settings at it.
using System;
using System.Linq;

namespace MeetingServer
{
    public static class Program
    {
        /// <summary>
        /// MeetingServer PORT ACCOUNT... [--schedule ACCOUNT:CONFERENCE_NUMBER:START_MS]...
        /// where ACCOUNT is name:password:displayName:number:meetingRoom[:enterprise].
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MeetingServer PORT name:password:displayName:number:meetingRoom[:enterprise]... [--schedule name:conferenceNumber:startMs]...");
                return 2;
            }
            var server = new Server(int.Parse(args[0]));
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--schedule")
                {
                    string[] schedule = args[++i].Split(':');
                    server.AddSchedule(schedule[0], schedule[1], long.Parse(schedule[2]));
                    continue;
                }
                string[] parts = args[i].Split(':');
                server.AddAccount(new Account
                {
                    Name = parts[0], Password = parts[1], DisplayName = parts[2], Number = parts[3], MeetingRoom = parts[4],
                    Enterprise = parts.Skip(5).Contains("enterprise")
                });
            }
            server.Start();
            Console.WriteLine("meeting server on " + server.BaseUrl + ", Enter stops it");
            Console.ReadLine();
            server.Stop();
            return 0;
        }
    }
}
