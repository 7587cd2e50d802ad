// Stand-in for the main (cloud) server: its HTTP side, the addresses the POS calls
// (SyncUrlProvider: /api/0/synchronizeV2/... and /api/0/synchronize/...), plus GET /received.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Data.Synchronize;

namespace MainServer
{
    public sealed class HttpFront : IDisposable
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HttpFront));

        private readonly MainServerService service;
        private readonly HttpListener listener = new HttpListener();

        public HttpFront(MainServerService service)
        {
            this.service = service;
            listener.Prefixes.Add(service.OwnAddress.GetLeftPart(UriPartial.Authority) + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
            Log.Info($"Listening on {service.OwnAddress}.");
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Listen()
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

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var path = request.Url.AbsolutePath.TrimEnd('/');
                var method = path.Substring(path.LastIndexOf('/') + 1);
                if (path.StartsWith("/api/0/synchronizeV2/", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "POST")
                {
                    var envelope = ReadBody(request).FromMessagePackData<PosToServerSyncDataHttpRequest>();
                    var result = service.Handle(ToMethodType(method), envelope.Login, envelope.Password, envelope.PosId, envelope.Body);
                    Write(response, 200, "application/rawbytes", result.ToMessagePackData());
                }
                else if (path.Equals("/api/0/synchronize/getCardServerUtcTicks", StringComparison.OrdinalIgnoreCase))
                {
                    WriteText(response, 200, "application/json", DateTime.UtcNow.Ticks.ToJson());
                }
                else if (path.Equals("/api/0/synchronize/getPosMessageSignatureInfo", StringComparison.OrdinalIgnoreCase))
                {
                    WriteText(response, 200, "application/json", new PosMessageSignatureInfo { PublicKey = service.PublicKey }.ToJson());
                }
                else if ((method == "sendPosStats" || method == "sendPosMetrics") && request.HttpMethod == "POST")
                {
                    service.KeepReport(method, Encoding.UTF8.GetString(ReadBody(request)));
                    Write(response, 200, "application/json", new byte[0]);
                }
                else if (path.Equals("/received", StringComparison.OrdinalIgnoreCase))
                {
                    WriteText(response, 200, "application/json", service.ReceivedJson());
                }
                else
                {
                    WriteText(response, 404, "text/plain", "Not found: " + request.Url.AbsolutePath);
                }
            }
            catch (Exception e)
            {
                Log.Error($"{request.HttpMethod} {request.Url} failed.", e);
                WriteText(response, 500, "text/plain", e.Message);
            }
        }

        private static MethodType ToMethodType(string method)
        {
            switch (method)
            {
                case "synchronizeRaw":
                    return MethodType.SynchronizeRaw;
                case "synchronizeServerCommandsRaw":
                    return MethodType.SynchronizeServerCommandsRaw;
                case "getSingleGuestRaw":
                    return MethodType.GetSingleGuestRaw;
                default:
                    throw new InvalidOperationException($"Unknown method {method}.");
            }
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            using (var body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        private static void WriteText(HttpListenerResponse response, int status, string contentType, string text)
        {
            Write(response, status, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            try
            {
                response.StatusCode = status;
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            finally
            {
                response.Close();
            }
        }
    }
}
