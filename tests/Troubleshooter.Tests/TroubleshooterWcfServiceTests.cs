using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Brarovo.Troubleshooter.Core;
using Brarovo.Troubleshooter.Core.Contracts;
using Microsoft.Win32;
using Xunit;

namespace Troubleshooter.Tests
{
    public sealed class TroubleshooterWcfServiceTests : IDisposable
    {
        private const string ProfileListKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";

        private readonly string root = Path.Combine(Path.GetTempPath(), "troubleshooter-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string sid = "S-1-5-21-7001-7002-" + new Random().Next(100000, 999999) + "-1001";
        private readonly TroubleshooterWcfService service = new TroubleshooterWcfService();

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ProfileListKey + @"\" + sid, throwOnMissingSubKey: false);
            if (Directory.Exists(root)) Directory.Delete(root, recursive: true);
        }

        [Fact]
        public void GetComputerInfo_NamesThisMachine()
        {
            Assert.Equal(Environment.MachineName, service.GetComputerInfo().ComputerName);
        }

        [Fact]
        public void CollectData_ZipsFrontConfigsAndLogsOfThePeriod()
        {
            // A user profile "tester" whose front keeps its configs and dated logs in its
            // application data, listed in the machine's profile list.
            var profile = Path.Combine(root, "tester");
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                .Substring(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile).Length + 1);
            var cashServer = Path.Combine(profile, appData, "braratro", "CashServer");
            Directory.CreateDirectory(Path.Combine(cashServer, "Logs"));
            File.WriteAllText(Path.Combine(cashServer, "config.xml"), "<config />");
            File.WriteAllText(Path.Combine(cashServer, "plugins.xml"), "<plugins />");
            File.WriteAllText(Path.Combine(cashServer, "notes.txt"), "not a config");
            File.WriteAllText(Path.Combine(cashServer, "Logs", "cash-server.2026-01-10.log"), "in period");
            File.WriteAllText(Path.Combine(cashServer, "Logs", "cash-server.2026-02-10.log"), "after period");
            File.WriteAllText(Path.Combine(cashServer, "Logs", "readme.txt"), "no log");
            using (var key = Registry.LocalMachine.CreateSubKey(ProfileListKey + @"\" + sid))
            {
                key.SetValue("ProfileImagePath", profile);
            }

            var request = new CollectDataRequest { FromDate = new DateTime(2026, 1, 1), ToDate = new DateTime(2026, 1, 31) };
            request.DataCollectorsId.Add("FrontConfigs");
            request.DataCollectorsId.Add("FrontLogs");

            using (var zip = new ZipArchive(service.CollectData(request), ZipArchiveMode.Read))
            {
                Assert.Equal(new[]
                {
                    "CollectorParameters.xml",
                    "tester/CashServer/Logs/cash-server.2026-01-10.log",
                    "tester/CashServer/config.xml",
                    "tester/CashServer/plugins.xml",
                }, zip.Entries.Select(entry => entry.FullName).OrderBy(name => name, StringComparer.Ordinal));
                using (var reader = new StreamReader(zip.GetEntry("CollectorParameters.xml").Open()))
                {
                    Assert.Contains("<DateTo>2026-01-31T00:00:00</DateTo>", reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void ExecuteApplication_RefusesFileWithBadSignatureAndDoesNotRunIt()
        {
            Directory.CreateDirectory(root);
            var marker = Path.Combine(root, "ran");
            var application = Path.Combine(root, "application.sh");
            File.WriteAllText(application, "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x \"" + application + "\"").WaitForExit();
            var badSignature = Convert.ToBase64String(new byte[128]);

            var result = service.ExecuteApplication(application, badSignature, null);

            Assert.Equal(RunApplicationResult.ExecuteApplicationResult.SignatureIsInvalid, result.ExecutionResult);
            Assert.False(File.Exists(marker));
        }
    }
}
