/*
 * Startup helpers. Configure runs on a background task: it resolves a vendor-specific factory and
 * a database manager from the service locator, initializes and upgrades the database, then logs
 * the version, time zone, culture and app.config text. Cancellation stops the sequence after
 * database initialization, before the upgrade and the logging. SubstituteLogManager swaps in a
 * registered ILogManager if there is one. Errors in Configure are logged, written to the console
 * and rethrown, so the returned task faults.
 */
namespace jalneLio.Common.PC.Config
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using CommonServiceLocator;
    using jalneLio.Common.Domain.DAL;
    using jalneLio.Common.Logging;

    public static class ConfigurationHelper
    {
        private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(ConfigurationHelper));

        /// <summary>
        /// Вывод информации о версии и часовом поясе в лог.
        /// </summary>
        public static void LogVersionAndTimeZone()
        {
            log.Info("******************************************************************************");
            log.InfoFormat("Version {0} started on PC '{1}'.", Util.GetVersion(), Environment.MachineName);
            // Определяем часовой пояс локального компьютера, для сравнения
            TimeZoneInfo localTimeZone = TimeZoneInfo.Local;
            var timeSpan = localTimeZone.GetUtcOffset(DateTime.UtcNow);
            // The sign comes from TotalMinutes because the hh\:mm format shows only the magnitude.
            // For example, an offset of -5:30 gives UTC-05:30, and a zero offset gives UTC+00:00.
            string realUtcOffset = $"UTC{(timeSpan.TotalMinutes >= 0 ? "+" : "-")}{timeSpan:hh\\:mm}";
            log.InfoFormat($"Local Time Zone ID: {localTimeZone.Id}; Display Name is: {localTimeZone.DisplayName}; Real UTC offset: {realUtcOffset}.");
            log.InfoFormat($"Current culture: {CultureInfo.CurrentCulture.Name}; Current UI culture: {CultureInfo.CurrentUICulture.Name}.");
            log.Info("******************************************************************************");
        }

        public static Task Configure(CancellationToken cancellationToken)
        {
            return Task.Factory.StartLong(() =>
            {
                try
                {
                    // SingleOrDefault gives null when no resolver is registered, which falls back
                    // to a registered IVendorSpecificFactory; it throws when more than one
                    // resolver is registered. A resolver, when found, is used as the factory
                    // itself.
                    var vendorSpecificFactoryResolver = ServiceLocator.Current.GetAllInstances<IVendorSpecificFactoryResolver>().SingleOrDefault();
                    var factory = vendorSpecificFactoryResolver ?? ServiceLocator.Current.GetInstance<IVendorSpecificFactory>();

                    var databaseManager = ServiceLocator.Current.GetInstance<IDatabaseManager>();

                    InitializeDatabase(factory, databaseManager, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    
                    LogVersionAndTimeZone();
                    LogAppConfig();
                }
                catch (Exception ex)
                {
                    log.Error("Сonfiguration error", ex);
                    Console.WriteLine(ex);
                    throw;
                }
            }, cancellationToken);
        }

        public static void SubstituteLogManager()
        {
            try
            {
                // GetInstance throws ActivationException when nothing is registered for
                // ILogManager, and that case keeps the current log manager.
                var logManager = ServiceLocator.Current.GetInstance<ILogManager>();
                log.Debug($"DaldeZaLogManager will be changed to {logManager.GetType()}");
                DaldeZaLogManager.SetLogManager(logManager, false);
            }
            catch (ActivationException)
            {
                log.Debug("Custom logManager wasn't defined");
            }
        }

        private static void InitializeDatabase(IVendorSpecificFactory vendorSpecificFactory, IDatabaseManager databaseManager, CancellationToken cancellationToken)
        {
            var dbInitializer = vendorSpecificFactory.GetDbInitializer();
            var stopwatch = Stopwatch.StartNew();
            log.Debug("Started DB initialization...");
            dbInitializer.WaitConnectionAndInitDb(cancellationToken);

            // A cancellation seen here skips the upgrade, and Configure then also skips the
            // logging.
            if (cancellationToken.IsCancellationRequested) 
            { 
                return; 
            }

            log.DebugFormat("DB initialization finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);
            // Restarted so the second timing covers only the upgrade.
            stopwatch.Restart();
            databaseManager.UpgradeDataBase();
            log.DebugFormat("DB upgrade finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);
            stopwatch.Stop();
        }

        private static void LogAppConfig()
        {
            // The pushed property tags the three entries written inside the using block, letting
            // the config dump be told apart from other log output.
            using (log.TryPushProperty("IsAppConfigContent", string.Empty))
            {
                log.Debug("******************************App.Config [Begin]******************************");

                log.Debug(GetAppConfigContent());

                log.Debug("******************************App.Config [End]  ******************************");
            }
        }

        private static string GetAppConfigContent()
        {
            string configFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            if (!File.Exists(configFilePath))
            {
                // If there is no config file on disk, empty text is logged.
                return string.Empty;
            }

            using (TextReader textReader = new StreamReader(configFilePath))
            {
                // The password of an amqp(s)://user:password@host address is masked before logging.
                return Regex.Replace(textReader.ReadToEnd(), @"(amqps?://[^:/@\s""'<;]+:)([^@\s""'<;]+)(@)",
                    m => m.Groups[1].Value + new string('*', m.Groups[2].Value.Length) + m.Groups[3].Value, RegexOptions.IgnoreCase);
            }
        }
    }
}
