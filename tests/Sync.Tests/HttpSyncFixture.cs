using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace Sync.Tests
{
    /// <summary>
    /// A POS with an empty database, set up (UpdateSettings) to sync with the stand-in over HTTP,
    /// which answers from its shipped sample data.
    /// </summary>
    public class HttpSyncFixture : IDisposable
    {
        public HttpSyncFixture()
            : this(null)
        {
        }

        /// With app settings of its own in the POS's config copy.
        protected HttpSyncFixture(IDictionary<string, string> appSettings)
        {
            Folder = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            MainServer = new MainServerRun(MainServerRun.SampleDataPath, Folder);
            try
            {
                // Without a broker the POS is set to sync over HTTP only (ForceHttpSync).
                Pos = new PosRun(Folder, forceHttpSync: true, appSettings);
                Pos.UpdateSettings(new
                {
                    Login = "pos-demo",
                    Password = "pos-demo-secret",
                    MainServerHost = MainServer.Host,
                    ClientProtocol = 29,
                    ClientTimeoutInSeconds = 30,
                    Locale = "en",
                });
                // The POS learns the port to sync with from its main server's answer to its commands request.
                FirstSyncDone = PosRun.WaitFor(() =>
                    {
                        Pos.ForceGetCommands();
                        return MainServer.Received()["CommandsRequests"].Any();
                    }, TimeSpan.FromSeconds(90))
                    && Pos.SynchronizeUntil(GuestImported);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// The sample data's guest reached the POS database.
        private bool FirstSyncDone { get; }

        public string Folder { get; }

        /// Fails the test, with the POS log, when the first sync brought no guest.
        internal void AssertFirstSyncDone() => Xunit.Assert.True(FirstSyncDone, "No guest imported. POS log:\n" + Pos.LogTail());

        internal MainServerRun MainServer { get; }

        internal PosRun Pos { get; }

        private bool GuestImported() => Pos.Query("SELECT 1 FROM Guest WHERE Phone = @phone", new SQLiteParameter("@phone", "+4915112345678")).Count == 1;

        public void Dispose()
        {
            Pos?.Dispose();
            MainServer.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
