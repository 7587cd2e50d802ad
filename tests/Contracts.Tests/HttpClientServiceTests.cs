using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using jalneLio.Common.Http;
using Newtonsoft.Json;
using Xunit;

namespace Contracts.Tests
{
    public class HttpClientServiceTests
    {
        public HttpClientServiceTests()
        {
            // As the programs do at start: the code under test logs through DaldeZaLogManager.
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
        }

        public class Ping
        {
            public string Text { get; set; }
        }

        private class PingService : HttpClientService
        {
            public PingService(string url) : base(url)
            {
            }

            /// <summary>
            /// The relative path "api/ping" is joined to a base URL ending in "/", giving
            /// "/api/ping".
            /// </summary>
            public Ping Send(Ping ping) => Post<Ping, Ping>("api/ping", ping);
        }

        [Fact]
        public void PostsJsonAndReadsTheJsonAnswer()
        {
            // Port 0 lets the OS pick a free port; the listener takes it right after it is
            // released.
            var port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                string contentType = null, path = null;
                // The server serves exactly one request; GetContext blocks until the client call
                // arrives.
                var server = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    contentType = context.Request.ContentType;
                    path = context.Request.Url.AbsolutePath;
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var ping = JsonConvert.DeserializeObject<Ping>(body);
                    var answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Ping { Text = ping.Text + " pong" }));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });

                var result = new PingService($"http://127.0.0.1:{port}/").Send(new Ping { Text = "ping" });
                // Waiting ensures path and contentType are written before the asserts and surfaces
                // any server exception.
                server.Wait();

                Assert.Equal("ping pong", result.Text);
                Assert.Equal("/api/ping", path);
                // StartsWith because a charset parameter may follow the media type.
                Assert.StartsWith("application/json", contentType);
            }
        }

        private static int FreePort()
        {
            // The socket is only opened to learn a free port and is stopped before returning.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
