// Stand-in for Selectel's cloud storage (Keystone + Swift HTTP API): answers on 127.0.0.1 the two
// calls the storage client makes. POST {AuthUrl} with a Keystone v3 password request scoped to a
// project gives 201 and a token in X-Subject-Token when user, password, domain and project are the
// configured ones (else 401). PUT {SwiftUrl}/{path} with a token it issued stores the body under
// the path (201); without one it answers 401. Nothing else is served.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace SelectelSwift
{
    public sealed class SwiftStandIn : IDisposable
    {
        const string AuthPath = "/identity/v3/auth/tokens";
        const string SwiftPath = "/v1";

        readonly string userName;
        readonly string password;
        readonly string domainName;
        readonly string projectName;
        readonly HttpListener listener = new HttpListener();
        readonly ConcurrentDictionary<string, bool> tokens = new ConcurrentDictionary<string, bool>();
        readonly ConcurrentDictionary<string, StoredObject> objects = new ConcurrentDictionary<string, StoredObject>();
        readonly Task serving;

        public SwiftStandIn(string userName, string password, string domainName, string projectName)
        {
            this.userName = userName;
            this.password = password;
            this.domainName = domainName;
            this.projectName = projectName;

            BaseUrl = $"http://127.0.0.1:{FreePort()}";
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            serving = Task.Run(Serve);
        }

        public string BaseUrl { get; }

        public string AuthUrl => BaseUrl + AuthPath;

        public string SwiftUrl => BaseUrl + SwiftPath;

        /// Stored objects by their path under <see cref="SwiftUrl"/>, e.g. "project/container/file.png".
        public IReadOnlyDictionary<string, StoredObject> Objects => objects;

        public int TokensIssued => tokens.Count;

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }

            if (request.HttpMethod == "POST" && path == AuthPath)
            {
                if (!IsValidAuthRequest(body))
                {
                    context.Response.StatusCode = 401;
                    return;
                }

                var token = Guid.NewGuid().ToString("N");
                tokens[token] = true;
                context.Response.StatusCode = 201;
                context.Response.Headers["X-Subject-Token"] = token;
                return;
            }

            if (request.HttpMethod == "PUT" && path.StartsWith(SwiftPath + "/", StringComparison.Ordinal))
            {
                var token = request.Headers["X-Auth-Token"];
                if (token == null || !tokens.ContainsKey(token))
                {
                    context.Response.StatusCode = 401;
                    return;
                }

                var headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase);
                objects[Uri.UnescapeDataString(path.Substring(SwiftPath.Length + 1))] = new StoredObject(body, request.ContentType, headers);
                context.Response.StatusCode = 201;
                return;
            }

            context.Response.StatusCode = 404;
        }

        bool IsValidAuthRequest(byte[] body)
        {
            try
            {
                var auth = JObject.Parse(System.Text.Encoding.UTF8.GetString(body))["auth"];
                var user = auth["identity"]["password"]["user"];
                var project = auth["scope"]["project"];
                return auth["identity"]["methods"].Values<string>().Contains("password")
                       && (string)user["name"] == userName
                       && (string)user["password"] == password
                       && (string)user["domain"]["name"] == domainName
                       && (string)project["name"] == projectName
                       && (string)project["domain"]["name"] == domainName;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
            serving.Wait(TimeSpan.FromSeconds(5));
        }
    }
}
