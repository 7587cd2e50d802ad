using System.IO;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using Xunit;

namespace Common.Tests
{
    public class LogManagerTests
    {
        [Fact]
        public void LoggersWriteThroughLog4NetIntoTheLogsFolderSetBySetLogsPath()
        {
            // A random folder per run keeps logs from earlier runs out of the assertions.
            var dir = Path.Combine(Path.GetTempPath(), "common-tests-" + Path.GetRandomFileName());
            var logsDir = Path.Combine(dir, "Logs");
            Directory.CreateDirectory(dir);
            var configPath = Path.Combine(dir, "log4net.config");
            File.WriteAllText(configPath, @"<log4net>
  <appender name='File' type='log4net.Appender.FileAppender'>
    <file type='log4net.Util.PatternString' value='%property{LogsBasePath}/%property{LogsFileNamePrefix}host.log' />
    <layout type='log4net.Layout.PatternLayout'><conversionPattern value='%level %logger - %message%newline' /></layout>
  </appender>
  <root><level value='INFO' /><appender-ref ref='File' /></root>
</log4net>");

            // As the POS host starts: logs path first, then the log4net manager.
            DaldeZaLogManager.SetLogsPath(configPath, logsDir, "pos-");
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), true);
            DaldeZaLogManager.GetLogger<LogManagerTests>().Info("order closed");
            DaldeZaLogManager.GetLogger<LogManagerTests>().Debug("below the level");

            // The name joins the "pos-" prefix with "host.log" from the config pattern.
            var logFile = Path.Combine(logsDir, "pos-host.log");
            string text;
            // FileShare.ReadWrite is needed because the appender still holds the file open.
            using (var reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                text = reader.ReadToEnd();
            Assert.Contains("INFO Common.Tests.LogManagerTests - order closed", text);
            // Debug is below the root INFO level, so it must not be written.
            Assert.DoesNotContain("below the level", text);
            // GetAllLogsPathInfo must report the folder passed to SetLogsPath.
            Assert.Contains(DaldeZaLogManager.GetAllLogsPathInfo(), info => info.OutputFileDirectory == logsDir);
        }
    }
}
