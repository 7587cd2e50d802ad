using System;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Sync.Tests
{
    /// <summary>
    /// The main server stand-in (stubs/MainServer) on a free port of 127.0.0.1, as README starts it.
    /// </summary>
    internal sealed class MainServerRun : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly ProgramProcess program;

        public MainServerRun(string dataPath, string folder, string rabbitUri = null)
        {
            Port = ProgramProcess.FreePort();
            var exe = Path.Combine(ProgramProcess.BuiltDir("MainServerDir"), "MainServer.exe");
            var arguments = $"--data \"{dataPath}\" --url http://127.0.0.1:{Port}/" + (rabbitUri == null ? string.Empty : $" --rabbit {rabbitUri}");
            program = new ProgramProcess(exe, arguments, Path.Combine(folder, $"main-server-{Port}.log"));

            program.WaitUntilAnswering(() => Received(), TimeSpan.FromSeconds(60), TimeSpan.FromMilliseconds(500));
        }

        /// The data file shipped with the stand-in.
        public static string SampleDataPath => Path.Combine(ProgramProcess.BuiltDir("MainServerDir"), "sample-data.json");

        public int Port { get; }

        public string Host => $"http://127.0.0.1:{Port}";

        /// What the POS has sent the stand-in (GET /received).
        public JObject Received()
        {
            return JObject.Parse(Http.GetStringAsync(Host + "/received").GetAwaiter().GetResult());
        }

        public string LogTail() => program.LogTail();

        public void Dispose() => program.Dispose();
    }
}
