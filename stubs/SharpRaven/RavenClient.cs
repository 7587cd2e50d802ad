// Stand-in for SharpRaven (not served): a small Sentry client. It turns an event into a JsonPacket
// with the client's tags, release and breadcrumbs, and posts it to the store endpoint named by the
// DSN ("scheme://public:secret@host/projectId"). Like SharpRaven, a failed send returns null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using SharpRaven.Data;
using Newtonsoft.Json;

namespace SharpRaven
{
    public class RavenClient
    {
        private readonly Uri storeUri;
        private readonly string authHeader;
        private readonly string projectId;
        private readonly List<Breadcrumb> trails = new List<Breadcrumb>();

        public RavenClient(string dsn)
        {
            var uri = new Uri(dsn);
            var keys = uri.UserInfo.Split(':');
            var path = uri.AbsolutePath.TrimEnd('/');
            var slash = path.LastIndexOf('/');
            projectId = path.Substring(slash + 1);
            storeUri = new Uri($"{uri.Scheme}://{uri.Host}:{uri.Port}{path.Substring(0, slash)}/api/{projectId}/store/");
            authHeader = "Sentry sentry_version=7, sentry_client=SharpRaven/2.4.0, sentry_key=" + keys[0]
                         + (keys.Length > 1 ? ", sentry_secret=" + keys[1] : string.Empty);
        }

        public string Release { get; set; }

        public IDictionary<string, string> Tags { get; } = new Dictionary<string, string>();

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(5);

        public string Capture(SentryEvent @event)
        {
            JsonPacket packet;
            lock (trails)
            {
                packet = new JsonPacket(projectId, @event)
                {
                    Release = Release,
                    Tags = new Dictionary<string, string>(Tags),
                    Breadcrumbs = trails.Count > 0 ? new List<Breadcrumb>(trails) : null
                };
            }
            return Send(packet);
        }

        public void AddTrail(Breadcrumb breadcrumb)
        {
            lock (trails)
                trails.Add(breadcrumb);
        }

        public void RestartTrails()
        {
            lock (trails)
                trails.Clear();
        }

        protected virtual string Send(JsonPacket packet)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(storeUri);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Timeout = (int)Timeout.TotalMilliseconds;
                request.Headers["X-Sentry-Auth"] = authHeader;
                var body = Encoding.UTF8.GetBytes(packet.ToString(Formatting.None));
                using (var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    reader.ReadToEnd();
                }
                return packet.EventID;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[SharpRaven] failed to send event: " + e.Message);
                return null;
            }
        }
    }
}
