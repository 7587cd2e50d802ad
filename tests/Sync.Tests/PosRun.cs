using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sync.Tests
{
    /// <summary>
    /// The POS host started from a copy of its build with its own port, data folder (HOME) and
    /// empty database, driven through its REST API as a front drives it.
    /// </summary>
    internal sealed class PosRun : IDisposable
    {
        private const string ExeName = "Quarimex.Pos.Host.exe";
        private static readonly HttpClient Http = new HttpClient();
        private readonly ProgramProcess program;

        /// <param name="appSettings">App settings to set in the config copy (keys the shipped config holds).</param>
        public PosRun(string folder, bool forceHttpSync, IDictionary<string, string> appSettings = null)
        {
            Port = ProgramProcess.FreePort();
            var appDir = Path.Combine(folder, "pos-" + Port);
            CopyDirectory(ProgramProcess.BuiltDir("PosHostDir"), appDir);
            var configPath = Path.Combine(appDir, ExeName + ".config");
            var config = Regex.Replace(File.ReadAllText(configPath), "127\\.0\\.0\\.1:\\d+/", $"127.0.0.1:{Port}/");
            var settings = new Dictionary<string, string>(appSettings ?? new Dictionary<string, string>())
            {
                ["ForceHttpSync"] = forceHttpSync.ToString().ToLowerInvariant(),
            };
            foreach (var setting in settings)
            {
                config = Regex.Replace(config, $"<add key=\"{setting.Key}\" value=\"[^\"]*\" />", $"<add key=\"{setting.Key}\" value=\"{setting.Value}\" />");
            }

            File.WriteAllText(configPath, config);

            var home = Path.Combine(folder, "home-" + Port);
            Directory.CreateDirectory(home);
            DatabasePath = Path.Combine(home, ".config", "braratro", "midaRex", "midaRexPOS.db");
            program = new ProgramProcess(Path.Combine(appDir, ExeName), string.Empty, Path.Combine(folder, $"pos-{Port}.log"),
                new Dictionary<string, string> { ["HOME"] = home });

            program.WaitUntilAnswering(() => Ping(), TimeSpan.FromSeconds(120), TimeSpan.FromSeconds(1));
        }

        public int Port { get; }

        public string DatabasePath { get; }

        public JObject Ping()
        {
            return JObject.Parse(Send(HttpMethod.Get, "QuarimexPosConfigurationService/ping", null));
        }

        /// The POS settings a front sends (QuarimexPosSettings).
        public void UpdateSettings(object settings)
        {
            Send(HttpMethod.Post, "QuarimexPosConfigurationService/updateSettings", settings);
        }

        /// <summary>
        /// The POS settings with RabbitMQ on 127.0.0.1 (user guest): the first settings of a POS leave the
        /// broker out, the next ones apply it, so they are sent twice.
        /// </summary>
        public void UpdateSettingsWithBroker(string mainServerHost)
        {
            var settings = new
            {
                Login = "pos-demo",
                Password = "pos-demo-secret",
                MainServerHost = mainServerHost,
                ClientProtocol = 29,
                ClientTimeoutInSeconds = 30,
                Locale = "en",
                mqProtocol = "amqp",
                mqHost = "127.0.0.1",
                mqPort = 5672,
                mqLogin = "guest",
                mqPassword = "guest",
            };
            UpdateSettings(settings);
            UpdateSettings(settings);
        }

        public void ForceSynchronize()
        {
            Send(HttpMethod.Post, "QuarimexPosConfigurationService/forceSynchronize", null);
        }

        public void ForceGetCommands()
        {
            Send(HttpMethod.Post, "QuarimexPosConfigurationService/forceGetCommands", null);
        }

        /// A GET of the configuration API, its arguments in the query (e.g. "grantAccess?login=...").
        public string GetConfiguration(string operationWithQuery)
        {
            return Send(HttpMethod.Get, "QuarimexPosConfigurationService/" + operationWithQuery, null);
        }

        public string GetAccessToken(string userName, string password)
        {
            return JsonConvert.DeserializeObject<string>(Send(HttpMethod.Get,
                $"QuarimexService/getAccessToken?userName={userName}&password={password}&terminalId=T1&clientProtocol=29", null));
        }

        public string Call(string operation, object request, string accessToken)
        {
            return Send(HttpMethod.Post, "QuarimexService/" + operation, request, accessToken);
        }

        /// A call of the guests API (QuarimexGuestsService).
        public string CallGuests(string operation, object request, string accessToken)
        {
            return Send(HttpMethod.Post, "QuarimexGuestsService/" + operation, request, accessToken);
        }

        /// Rows of a query on the POS database (read only, while the POS runs).
        public List<object[]> Query(string sql, params SQLiteParameter[] parameters)
        {
            var rows = new List<object[]>();
            if (!File.Exists(DatabasePath))
            {
                return rows;
            }

            using (var connection = new SQLiteConnection($"Data Source={DatabasePath};Read Only=True"))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddRange(parameters);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Forces a synchronization until the condition holds (the sync job may hold the sync at that
        /// moment, or a run may fail); false when it still does not after a few.
        /// </summary>
        public bool SynchronizeUntil(Func<bool> condition)
        {
            for (var attempt = 0; attempt < 6; attempt++)
            {
                ForceSynchronize();
                if (WaitFor(condition, TimeSpan.FromSeconds(15)))
                {
                    return true;
                }
            }

            return false;
        }

        /// Waits until the condition holds; false when it did not in time.
        public static bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    return false;
                }

                Thread.Sleep(1000);
            }

            return true;
        }

        public string LogTail() => program.LogTail();

        public void Dispose() => program.Dispose();

        private string Send(HttpMethod method, string path, object body, string accessToken = null)
        {
            using (var request = new HttpRequestMessage(method, $"http://127.0.0.1:{Port}/{path}"))
            {
                // A new connection for each call: Mono's WCF host may leave a kept-alive one unanswered.
                request.Headers.ConnectionClose = true;
                if (method == HttpMethod.Post)
                {
                    // An operation without arguments gets an empty JSON object (Mono's WCF fails on an empty JSON body).
                    request.Content = new StringContent(body == null ? "{}" : JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }

                if (accessToken != null)
                {
                    request.Headers.Add("AccessToken", accessToken);
                }

                using (var response = Http.SendAsync(request).GetAwaiter().GetResult())
                {
                    var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new InvalidOperationException($"{path}: {(int)response.StatusCode} {text}");
                    }

                    return text;
                }
            }
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }

            foreach (var directory in Directory.GetDirectories(from))
            {
                CopyDirectory(directory, Path.Combine(to, Path.GetFileName(directory)));
            }
        }
    }
}
