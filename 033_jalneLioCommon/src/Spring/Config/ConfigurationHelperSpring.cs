/*
 * Starts the application's Spring setup in two stages. ConfigureLogFromSpring builds a separate
 * logging context and may swap the global log manager. Configure then works on a background task:
 * it registers the main context, initialises and upgrades the database, and logs the version, time
 * zone, culture and a password-masked copy of the app config. The database objects are read from
 * ContextRegistry, so the main context must be registered before the database steps run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using Spring.Context;
using Spring.Context.Support;

namespace jalneLio.Common.Spring.Config
{
    public static class ConfigurationHelperSpring
    {
        /// <summary>
        /// Created on first use of the class, which is before SubstituteLogManager can change the
        /// log manager.
        /// </summary>
        private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(ConfigurationHelperSpring));

        private const string SpringLogManagerObjectName = "logManager";
        private const string DefaultSpringLogConfigName = "Logging.xml";
        private const string DefaultSpringLogContextName = "logContext";

        public static void LogVersionAndTimeZone()
        {
            log.Info("******************************************************************************");
            log.InfoFormat("Version {0} started on PC '{1}'.", Util.GetVersion(), Environment.MachineName);
            var localZone = TimeZoneInfo.Local;
            log.InfoFormat("Local Time Zone ID: " + localZone.Id + "; Display Name is: " + localZone.DisplayName + ".");
            log.InfoFormat("Current culture: " + CultureInfo.CurrentCulture.Name + "; Current UI culture: " + CultureInfo.CurrentUICulture.Name + ".");
            log.Info("******************************************************************************");
        }

        /// <summary>
        /// If the token is already cancelled when the task is started, the body never runs and the
        /// task ends cancelled. loggingContext becomes the parent of the main context, so the main
        /// config files can refer to its objects.
        /// </summary>
        public static Task Configure(CancellationToken cancellationToken, IEnumerable<string> configNames, IApplicationContext loggingContext)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    var stopwatch = Stopwatch.StartNew();
                    log.Debug("Started Spring configuration...");
                    SpringHelper.RegisterDefaultContext(configNames, loggingContext);
                    log.DebugFormat("Spring configuration finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);
                    stopwatch.Stop();
                    // Both objects are looked up by name in the context registered just above; a
                    // missing name or a wrong type throws and is handled by the catch below.
                    var vendorSpecificFactory = (IVendorSpecificFactory)ContextRegistry.GetContext().GetObject("vendorSpecificFactory");
                    var databaseManager = (IDatabaseManager)ContextRegistry.GetContext().GetObject("databaseManager");
                    InitializeDatabase(vendorSpecificFactory, databaseManager, cancellationToken);

                    // Cancellation during the database work skips the startup logging. No
                    // exception is thrown, so the task completes normally rather than as
                    // cancelled.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    LogVersionAndTimeZone();
                    LogAppConfig();
                }
                catch (Exception exception)
                {
                    // Failures are logged, echoed to the console and rethrown, so the returned
                    // task faults with the original exception.
                    log.Error("Spring configuration error", exception);
                    Console.WriteLine(exception);
                    throw;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// A null name falls back to Logging.xml. The context is named logContext, has no parent,
        /// and is returned so callers can pass it on as a parent.
        /// </summary>
        public static IApplicationContext ConfigureLogFromSpring(string logConfigName = null)
        {
            log.Debug("Configuring logging");

            var loggingSpringContext = SpringHelper.CreateSpringContext(new[] { logConfigName ?? DefaultSpringLogConfigName }, null, DefaultSpringLogContextName);
            SubstituteLogManager(loggingSpringContext);

            log.Debug("Logging Configuration finished");

            return loggingSpringContext;
        }

        private static void SubstituteLogManager(IApplicationContext loggingSpringContext)
        {
            // The switch happens only when an object named logManager exists and matches
            // ILogManager; otherwise the current manager stays in place.
            if (loggingSpringContext.ContainsObject(SpringLogManagerObjectName) &&
                loggingSpringContext.IsTypeMatch(SpringLogManagerObjectName, typeof(ILogManager)))
            {
                var logManager = (ILogManager)loggingSpringContext.GetObject(SpringLogManagerObjectName);

                log.Debug("DaldeZaLogManager will be changed to " + logManager.GetType());
                DaldeZaLogManager.SetLogManager(logManager, false);
            }
        }

        private static void InitializeDatabase(IVendorSpecificFactory vendorSpecificFactory, IDatabaseManager databaseManager, CancellationToken cancellationToken)
        {
            var dbInitializer = vendorSpecificFactory.GetDbInitializer();

            var stopwatch = Stopwatch.StartNew();
            log.Debug("Started DB initialization...");
            // The token is passed in and checked right after, so a cancelled wait skips the
            // upgrade step.
            dbInitializer.WaitConnectionAndInitDb(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            log.DebugFormat("DB initialization finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);

            // Restart resets the elapsed time to zero, so the upgrade is timed separately from
            // initialisation.
            stopwatch.Restart();
            databaseManager.UpgradeDataBase();
            log.DebugFormat("DB upgrade finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);
            stopwatch.Stop();
        }

        private static void LogAppConfig()
        {
            log.Debug("******************************App.Config [Begin]******************************");
            log.Debug(GetAppConfigContent());
            log.Debug("******************************App.Config [End]  ******************************");
        }

        private static string GetAppConfigContent()
        {
            // With no config file the method returns an empty string, so LogAppConfig still writes
            // the begin and end markers around an empty entry.
            if (!File.Exists(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile))
            {
                return string.Empty;
            }

            using (var reader = new StreamReader(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile))
            {
                // Masks values after password= or pwd=, keeping an opening quote. Example:
                // Password='abc' becomes Password='*****'. Also masks the value attribute of
                // entries whose key names a password or pwd.
                var content = Regex.Replace(reader.ReadToEnd(), "(password|pwd)(\\s*=\\s*)([\"']?)[^;\"'<\\s]*", "$1$2$3*****", RegexOptions.IgnoreCase);
                // The key's closing quote must match its opening one (\2), and the value's closing
                // quote must match its own (\4). For example, key="DbPassword" value="x" becomes
                // key="DbPassword" value="*****".
                return Regex.Replace(content, "(key\\s*=\\s*([\"'])[^\"']*(password|pwd)[^\"']*\\2\\s+value\\s*=\\s*)([\"'])[^\"']*\\4", "$1$4*****$4", RegexOptions.IgnoreCase);
            }
        }
    }
}
