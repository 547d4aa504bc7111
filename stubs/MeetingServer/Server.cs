// Stand-in for the meeting server (see README): an HttpListener on 127.0.0.1 serving the REST
// paths the client calls, the screen-content upload and a plain share-centre page. All state is
// in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MeetingServer
{
    public class Account
    {
        public string Name, Password, DisplayName, Number, MeetingRoom;
        public bool Enterprise;
        public long Id;
        public readonly List<JObject> CallHistory = new List<JObject>();
        public readonly List<KeyValuePair<long, string>> Schedules = new List<KeyValuePair<long, string>>();
        public string ShareCode;
        public DateTime ShareCodeExpiry;
    }

    public class Server
    {
        private const string Api = "/api/rest/v1";
        private const int ShareCodeSeconds = 300;

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        private readonly Dictionary<string, Dictionary<string, byte[]>> contents = new Dictionary<string, Dictionary<string, byte[]>>();
        private readonly Random random = new Random();

        public Server(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; private set; }

        public void AddAccount(Account account)
        {
            account.Id = accounts.Count + 1;
            accounts[account.Name] = account;
        }

        public void AddSchedule(string account, string conferenceNumber, long startMs)
        {
            accounts[account].Schedules.Add(new KeyValuePair<long, string>(startMs, conferenceNumber));
        }

        /// <summary>
        /// The files of the last frame uploaded for a content resource, by file name.
        /// </summary>
        public Dictionary<string, byte[]> GetContent(string resourceId)
        {
            lock (contents)
            {
                Dictionary<string, byte[]> files;
                return contents.TryGetValue(resourceId, out files) ? files : null;
            }
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult accepted)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(accepted);
            }
            catch (HttpListenerException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            listener.BeginGetContext(OnContext, null);
            Handle(context);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            int status = 200;
            string body, type = "application/json";
            try
            {
                lock (accounts)
                {
                    Account user;
                    sessions.TryGetValue(request.Headers["X-Security-Key"] ?? string.Empty, out user);
                    string route = request.HttpMethod + " " + path;
                    if (route == "POST " + Api + "/user/login")
                    {
                        body = Login(JObject.Parse(Read(request)), ref status);
                    }
                    else if (route == "GET " + Api + "/calluri/info")
                    {
                        body = CallUrlInfo(query["number"], ref status);
                    }
                    else if (route == "POST /content_server/v1/putcontent")
                    {
                        body = PutContent(request, query["res_id"]);
                    }
                    else if (route == "GET /sharecenter")
                    {
                        body = ShareCenter(query["res_id"]);
                        type = "text/html; charset=utf-8";
                    }
                    else if (user == null)
                    {
                        status = 401;
                        body = Error("not signed in");
                    }
                    else if (route == "PUT " + Api + "/callhistory")
                    {
                        user.CallHistory.Insert(0, JObject.Parse(Read(request)));
                        body = "true";
                    }
                    else if (route == "GET " + Api + "/callhistory")
                    {
                        body = JsonConvert.SerializeObject(user.CallHistory);
                    }
                    else if (route == "GET " + Api + "/sharecode")
                    {
                        body = ShareCode(user, query["number"], ref status);
                    }
                    else if (route == "GET " + Api + "/meeting/schedule/next")
                    {
                        long time = long.Parse(query["time"]);
                        var next = user.Schedules.Where(s => s.Key > time).OrderBy(s => s.Key).FirstOrDefault();
                        body = JsonConvert.SerializeObject(new { conferenceNumber = next.Value, startTime = next.Key });
                    }
                    else
                    {
                        status = 404;
                        body = Error("no such path: " + path);
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is ArgumentException)
            {
                status = 400;
                body = Error(e.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Login(JObject credentials, ref int status)
        {
            Account account;
            if (!accounts.TryGetValue((string)credentials["account"] ?? string.Empty, out account) || account.Password != (string)credentials["password"])
            {
                status = 401;
                return Error("wrong account or password");
            }
            string key = Guid.NewGuid().ToString("N");
            sessions[key] = account;
            return JsonConvert.SerializeObject(new
            {
                indentity = account.Name,
                securityKey = key,
                userProfile = new { id = account.Id, displayName = account.DisplayName, cellPhone = account.Number, profilePicture = string.Empty },
                cloudMeetingRoom = new { meetingNumber = account.MeetingRoom },
                userInEnterprise = account.Enterprise,
                html5Urls = new { shareCenterUrl = BaseUrl + "/sharecenter?{0}" }
            });
        }

        /// <summary>
        /// A number resolves when it is an account's own number or its meeting room.
        /// </summary>
        private string CallUrlInfo(string number, ref int status)
        {
            foreach (Account account in accounts.Values)
            {
                if (number == account.Number || number == account.MeetingRoom)
                {
                    bool room = number == account.MeetingRoom;
                    return JsonConvert.SerializeObject(new
                    {
                        callUrl = (room ? "room:" : "user:") + number,
                        number,
                        displayName = room ? account.DisplayName + "'s meeting room" : account.DisplayName
                    });
                }
            }
            status = 404;
            return Error("unknown number: " + number);
        }

        /// <summary>
        /// The user's share code, kept until it expires; storeDuration is the seconds it has left.
        /// </summary>
        private string ShareCode(Account user, string number, ref int status)
        {
            if (number != user.Number)
            {
                status = 403;
                return Error("not the user's number: " + number);
            }
            if (user.ShareCode == null || user.ShareCodeExpiry <= DateTime.UtcNow)
            {
                user.ShareCode = random.Next(100000, 1000000).ToString();
                user.ShareCodeExpiry = DateTime.UtcNow.AddSeconds(ShareCodeSeconds);
            }
            return JsonConvert.SerializeObject(new { shareCode = user.ShareCode, storeDuration = (long)(user.ShareCodeExpiry - DateTime.UtcNow).TotalSeconds });
        }

        /// <summary>
        /// Keeps the files of the frame, over the last frame's files of the same resource.
        /// </summary>
        private string PutContent(HttpListenerRequest request, string resourceId)
        {
            if (string.IsNullOrEmpty(resourceId))
            {
                throw new ArgumentException("res_id is missing");
            }
            string boundary = request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1];
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            lock (contents)
            {
                Dictionary<string, byte[]> files;
                if (!contents.TryGetValue(resourceId, out files))
                {
                    contents[resourceId] = files = new Dictionary<string, byte[]>();
                }
                foreach (var part in Multipart.Parse(body, boundary))
                {
                    files[part.Key] = part.Value;
                }
            }
            return "{}";
        }

        /// <summary>
        /// Lists the shared contents, each opening in the client's player window; with res_id it
        /// shows that content's last frame tiles.
        /// </summary>
        private string ShareCenter(string resourceId)
        {
            var html = new StringBuilder("<html><body><h3>Share centre</h3>");
            lock (contents)
            {
                if (resourceId == null)
                {
                    foreach (string id in contents.Keys)
                    {
                        string url = Convert.ToBase64String(Encoding.UTF8.GetBytes(BaseUrl + "/sharecenter?res_id=" + id + "&customWidth=960"));
                        html.AppendFormat("<p><a href=\"obnerex-open://play?url={0}\">{1}</a></p>", HttpUtility.UrlEncode(url), id);
                    }
                }
                else if (contents.ContainsKey(resourceId))
                {
                    foreach (var file in contents[resourceId].Where(f => f.Key.EndsWith(".jpg")))
                    {
                        html.AppendFormat("<img title=\"{0}\" src=\"data:image/jpeg;base64,{1}\"/>", file.Key, Convert.ToBase64String(file.Value));
                    }
                }
            }
            return html.Append("</body></html>").ToString();
        }

        private static string Read(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static string Error(string message)
        {
            return JsonConvert.SerializeObject(new { error = message });
        }
    }
}
