// Stand-in for the Vimeo client library and the Vimeo service.
// Sign-in is a plain stand-in: tokens are made and checked here, and no server is asked.
// Upload does the real work on this machine: a ticket's endpoint is a listener on localhost that
// stores one PUT body in Folder, and each video's title, description, tags and privacy are
// recorded in <video id>.json beside its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Vimeo.API
{
    public class User
    {
        public long id;
        public string display_name;
    }

    public class Ticket
    {
        public string id;
        public string endpoint;
    }

    public class Quota
    {
        public long free;
        public bool hd_quota;
        public bool sd_quota;
    }

    public class VimeoClient
    {
        /// <summary>
        /// Where uploaded videos and their entries are kept.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "VimeoStandIn");

        // Token pairs issued while the program runs: token to token secret.
        private static readonly Dictionary<string, string> issued = new Dictionary<string, string>();

        private readonly string permission;
        private string requestToken;

        public VimeoClient(string consumerKey, string consumerSecret, string permission)
        {
            this.permission = permission;
        }

        public string Token { get; private set; }
        public string TokenSecret { get; private set; }
        public User Me { get; private set; }
        public string UserId { get; private set; }

        public void GetUnauthorizedRequestToken()
        {
            requestToken = Guid.NewGuid().ToString("N");
        }

        public string GenerateAuthorizationUrl()
        {
            return "https://vimeo.com/oauth/authorize?oauth_token=" + requestToken + "&permission=" + permission;
        }

        /// <summary>
        /// Issues a token pair for the verification code; an empty code gets none.
        /// </summary>
        public void GetAccessToken(string verifier)
        {
            if (string.IsNullOrEmpty(verifier))
                return;
            Token = Guid.NewGuid().ToString("N");
            TokenSecret = Guid.NewGuid().ToString("N");
            lock (issued)
                issued[Token] = TokenSecret;
        }

        public bool Login()
        {
            return Login(Token, TokenSecret);
        }

        public bool Login(string token, string tokenSecret)
        {
            string secret;
            lock (issued)
            {
                if (null == token || !issued.TryGetValue(token, out secret) || secret != tokenSecret)
                    return false;
            }
            Token = token;
            TokenSecret = tokenSecret;
            Me = new User { id = Environment.UserName.GetHashCode() & 0x7fffffff, display_name = Environment.UserName };
            UserId = Me.id.ToString();
            return true;
        }

        /// <summary>
        /// Opens a listener on localhost that takes one PUT body. The stand-in takes no options.
        /// </summary>
        public Ticket vimeo_videos_upload_getTicket(string arg1, string arg2)
        {
            Directory.CreateDirectory(Folder);
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var ticket = new Ticket { id = Guid.NewGuid().ToString("N") };
            ticket.endpoint = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/" + ticket.id + "/";
            port.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add(ticket.endpoint);
            listener.Start();
            string body = Path.Combine(Folder, ticket.id);
            var receiver = new Thread(() =>
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    using (FileStream file = File.Create(body))
                        context.Request.InputStream.CopyTo(file);
                    context.Response.Close();
                }
                finally
                {
                    listener.Close();
                }
            });
            receiver.IsBackground = true;
            receiver.Start();
            return ticket;
        }

        public Quota vimeo_videos_upload_getQuota()
        {
            Directory.CreateDirectory(Folder);
            return new Quota { free = new DriveInfo(Path.GetPathRoot(Folder)).AvailableFreeSpace, hd_quota = true, sd_quota = true };
        }

        /// <summary>
        /// Gives a new video id once the ticket's stored body has the local file's length, else null.
        /// </summary>
        public string vimeo_videos_upload_complete(string file_name, Ticket ticket)
        {
            string body = Path.Combine(Folder, ticket.id);
            if (!File.Exists(body) || new FileInfo(body).Length != new FileInfo(file_name).Length)
                return null;
            string video_id = DateTime.UtcNow.Ticks.ToString();
            File.Move(body, Path.Combine(Folder, video_id + Path.GetExtension(file_name)));
            Record(video_id, "file", Path.GetFileName(file_name));
            return video_id;
        }

        public void vimeo_videos_setTitle(string video_id, string title)
        {
            Record(video_id, "title", title);
        }

        public void vimeo_videos_setDescription(string video_id, string description)
        {
            Record(video_id, "description", description);
        }

        public void vimeo_videos_addTags(string tags, string video_id)
        {
            JArray list = Entry(video_id)["tags"] as JArray ?? new JArray();
            list.Add(tags);
            Record(video_id, "tags", list);
        }

        public void vimeo_videos_setDownloadPrivacy(string video_id, bool download)
        {
            Record(video_id, "download", download);
        }

        public void vimeo_videos_setPrivacy(string video_id, string privacy, string users, string password)
        {
            Record(video_id, "privacy", privacy);
            Record(video_id, "users", users);
            Record(video_id, "password", password);
        }

        private static string EntryPath(string video_id)
        {
            if (null == video_id)
                throw new ArgumentNullException("video_id");
            return Path.Combine(Folder, video_id + ".json");
        }

        private static JObject Entry(string video_id)
        {
            string path = EntryPath(video_id);
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        private static void Record(string video_id, string name, JToken value)
        {
            JObject entry = Entry(video_id);
            entry[name] = value;
            File.WriteAllText(EntryPath(video_id), entry.ToString());
        }
    }
}
