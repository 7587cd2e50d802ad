using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Common.Spring;
using CommonServiceLocator;
using Spring.Context;
using Spring.Context.Support;

namespace jalneLio.Base.Configuration
{
    /// <summary>
    /// Static class to help configuring .Net application from various location: Spring.Net, DI-container, DB etc
    /// </summary>
    public static class ConfigurationHelper
    {
        private const string SpringLogManagerObjectName = "logManager";

        // Спринг-конфигурация для логгера (регистрация в контейнере ILogManager-а)
        // читается отдельно и все должно конфигурироваться до конфигурации основного контекста.
        private const string DefaultSpringLogConfigName = "Logging.xml";
        private const string DefaultSpringLogContextName = "logContext";

        private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(ConfigurationHelper));

        /// <summary>
        /// Asynchronous operation which performs Spring and DB configuration starting from default Spring config (Config/Spring.Config using App.Config)
        /// </summary>
        /// <param name="cancellationToken">Token to cancel the process if application going to be closed</param>
        /// <param name="configNames">Config names with Spring configurations. Null or empty config names leads to default conf resource name (Config/Spring.conf)</param>
        /// <param name="loggingContext">Spring logging context registered before calling this method. It must be disposed by calling side by calling ConfigurationHelper.DisposeLoggingContext()</param>
        /// <returns>Task to wait configuration finish</returns>
        public static Task Configure(
            CancellationToken cancellationToken,
            IEnumerable<string> configNames,
            IApplicationContext loggingContext)
        {
            // The work runs on a thread-pool task; the token only prevents start if already
            // cancelled, after that it is checked between steps, and any exception is logged,
            // written to the console and rethrown so it faults the returned task.
            return Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                        log.Debug("Started Spring configuration...");

                        // The logging context is passed in so the main context is built after the
                        // logger is already substituted, as the separate Logging.xml context
                        // requires.
                        SpringHelper.RegisterDefaultContext(configNames, loggingContext, "");

                        log.DebugFormat("Spring configuration finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);
                        stopwatch.Stop();

                        // Both objects are looked up by fixed names in the default Spring context,
                        // so that context must define "vendorSpecificFactory" and
                        // "databaseManager" or the cast or lookup throws.
                        var vendorSpecificFactory = (IVendorSpecificFactory)ContextRegistry.GetContext().GetObject("vendorSpecificFactory");
                        var databaseManager = (IDatabaseManager)ContextRegistry.GetContext().GetObject("databaseManager");
                        InitializeDatabase(vendorSpecificFactory, databaseManager, cancellationToken);

                        // Cancellation during database initialization returns without error, so
                        // the task completes normally and the version and App.Config are never
                        // logged.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        LogVersionAndTimeZone();

                        LogAppConfig();
                    }
                    catch (Exception e)
                    {
                        log.Error("Spring configuration error", e);
                        Console.WriteLine(e);
                        throw;
                    }
                }, cancellationToken);
        }

        /// <summary>
        /// Method to write info about application to log (current version, localtimezone)
        /// </summary>
        public static void LogVersionAndTimeZone()
        {
            log.Info("******************************************************************************");
            log.InfoFormat("Version {0} started on PC '{1}'.", Util.GetVersion(), Environment.MachineName);

            var localTimeZone = TimeZoneInfo.Local;
            // The message is built by concatenation and passed as a format string, so a brace in a
            // time zone or culture name would make formatting throw.
            log.InfoFormat("Local Time Zone ID: " + localTimeZone.Id + "; Display Name is: " + localTimeZone.DisplayName + ".");
            log.InfoFormat("Current culture: " + CultureInfo.CurrentCulture.Name + "; Current UI culture: " + CultureInfo.CurrentUICulture.Name + ".");
            log.Info("******************************************************************************");
        }

        /// <summary>
        /// Создает Spring-контекст для логгера
        /// потому, что логгер конфигурируется перед основным контекстом.
        /// При отсутсвии настроек (объекта logManager) логгер остается стандартной, ранее созданной реализации
        /// </summary>
        /// <param name="logConfigName">Name of config name with logger configuration from Spring.Net framework. Null or empty leads to default conf resource name (Config/Logging.xml)</param>
        public static IApplicationContext ConfigureLogFromSpring(string logConfigName = null)
        {
            log.Debug("Configuring logging");

            // Контекст создается отдельно, чтобы затем закрыть в основном котексте.
            var loggingContext = SpringHelper.CreateSpringContext(new[] { logConfigName ?? DefaultSpringLogConfigName }, null, DefaultSpringLogContextName);

            // Substitution happens right after the context is built, so loggers obtained before
            // this call may still point at the earlier implementation.
            SubstituteLogManager(loggingContext);

            log.Debug("Logging Configuration finished");

            return loggingContext;
        }

        /// <summary>
        /// При переопределении LogManager запрошенные
        /// ранее логгеры могут оказаться DaldeZaLogManager.DaldeZaLogManagerDummy??
        /// </summary>
        private static void SubstituteLogManager(IApplicationContext loggingSpringContext)
        {
            // Замена logManager-а (при необходимости)
            if (loggingSpringContext.ContainsObject(SpringLogManagerObjectName) &&
                loggingSpringContext.IsTypeMatch(SpringLogManagerObjectName, typeof(ILogManager)))
            {
                var logManager = (ILogManager)loggingSpringContext.GetObject(SpringLogManagerObjectName);

                log.Debug("DaldeZaLogManager will be changed to " + logManager.GetType());
                DaldeZaLogManager.SetLogManager(logManager, false);
            }
        }

        /// <summary>
        /// Asynchronous operation which performs Sprint and DB configuration using global registry for SL (ServiceLocator.Current). It has setted without DI-container
        /// </summary>
        /// <param name="cancellationToken">Token to cancel the process if application going to be closed</param>
        /// <returns>Task to wait configuration finish</returns>
        public static Task Configure(CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        // Here the services come from ServiceLocator.Current, so it must be set
                        // before this task runs; no Spring context is read.
                        var vendorSpecificFactory = ServiceLocator.Current.GetInstance<IVendorSpecificFactory>();
                        var databaseManager = ServiceLocator.Current.GetInstance<IDatabaseManager>();

                        InitializeDatabase(vendorSpecificFactory, databaseManager, cancellationToken);

                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        LogVersionAndTimeZone();

                        LogAppConfig();
                    }
                    catch (Exception e)
                    {
                        log.Error("Сonfiguration error", e);
                        Console.WriteLine(e);
                        throw;
                    }
                }, cancellationToken);
        }

        /// <summary>
        /// При переопределении LogManager запрошенные
        /// ранее логгеры могут оказаться DaldeZaLogManager.DaldeZaLogManagerDummy??
        /// </summary>
        public static void SubstituteLogManager()
        {
            try
            {
                // An ActivationException means no ILogManager is registered and the current
                // manager stays; any other exception propagates to the caller.
                var logManager = ServiceLocator.Current.GetInstance<ILogManager>();

                log.Debug("DaldeZaLogManager will be changed to " + logManager.GetType());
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

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            log.Debug("Started DB initialization...");

            // Expected to block until the database accepts connections or the token is cancelled.
            dbInitializer.WaitConnectionAndInitDb(cancellationToken);

            // Upgrade is skipped on cancellation, because the connection may never have been
            // established.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            log.DebugFormat("DB initialization finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            // Upgrade always runs after initialization, since it needs the database to exist and
            // be reachable.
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
            string configPath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            // A missing config file logs an empty block between the markers instead of failing
            // startup.
            if(!File.Exists(configPath))
            {
                return string.Empty;
            }

            using(TextReader textReader = new StreamReader(configPath))
            {
                // The password of an amqp(s)://user:password@host address is masked before logging.
                return Regex.Replace(textReader.ReadToEnd(), @"(amqps?://[^:/@\s""'<;]+:)([^@\s""'<;]+)(@)",
                    m => m.Groups[1].Value + new string('*', m.Groups[2].Value.Length) + m.Groups[3].Value, RegexOptions.IgnoreCase);
            }
        }
    }
}
