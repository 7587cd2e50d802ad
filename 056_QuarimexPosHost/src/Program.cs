/*
 * Entry point of the host process. It hooks process-wide and system event handlers, widens the
 * thread pool, sets up trace and log4net logging and loads application settings. It then builds
 * the Autofac container and runs QuarimexService as a Windows service or as a console app. The
 * UnhandledException handler is attached first, so an unhandled exception anywhere later in
 * startup reaches it. On process exit every handler attached in Main is detached again.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Autofac;
using midaRex.Pos.Common.Config;
using midaRex.Pos.Common.DI;
using jalneLio.Common;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using jalneLio.Common.PC.Config;
using Microsoft.Win32;

namespace Quarimex.Pos.Host
{
    public class Program
    {
        private static ILog log;
        private const string ProductName = "midaRex";

        public static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            try
            {
                // A failure while subscribing is only logged, and startup continues without these
                // handlers.
                SystemEvents.EventsThreadShutdown += SystemEventsOnEventsThreadShutdown;
                SystemEvents.PowerModeChanged += SystemEventsOnPowerModeChanged;
                SystemEvents.TimeChanged += SystemEventsOnTimeChanged;
            }
            catch (Exception ex)
            {
                // log is still null here, since it is set only after logging is configured further
                // down, so TryError is used.
                log.TryError("Failed to attach SystemEvents handlers", ex);
            }

            AppDomain.CurrentDomain.ProcessExit += CurrentDomainOnProcessExit;

            // Raises the pool's minimum worker and I/O completion thread counts to 200 and their
            // maximum to 50000.
            ThreadPool.SetMinThreads(200, 200);
            ThreadPool.SetMaxThreads(50000, 50000);

            ConfigureTrace();

            SetLogsPath();

            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), true);
            log = DaldeZaLogManager.GetLogger(typeof(QuarimexService));
            // Throws ConfigurationErrorsException when either required section is missing or
            // empty, which ends Main before the container is built.
            InitializeAppSettingsProvider();

            // The container and its main scope are both disposed as soon as RunAsServiceOrConsole
            // returns, so the resolved components live only for that call.
            using (var container = DiHelper.BuildContainer(RegisterAssembly))
            using (var scope = container.BeginMainScope().SetScopeLocatorProvider())
            {
                WindowsServiceHelper.RunAsServiceOrConsole(new QuarimexService(scope));
            }
        }

        private static void RegisterAssembly(ContainerBuilder builder)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // midaRex.Pos.Common is built into this assembly, so DiHelper has registered its modules
            // already; registering them twice would double every job template.
            if (assembly != typeof(DiHelper).Assembly)
                builder.RegisterAssemblyModules(assembly);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This handler is attached before log is assigned, so log can still be null here when
            // the crash comes early in startup. A thrown object that is not an Exception arrives
            // as null.
            log.TryError("Unexpected error. ", e.ExceptionObject as Exception);
        }

        private static void ConfigureTrace()
        {
            // AutoFlush writes each trace line to the file at once, and the "Default" listener is
            // replaced by a file listener in the product's app-data folder.
            Trace.AutoFlush = true;
            Trace.Listeners.Remove("Default");
            Trace.Listeners.Add(new TextWriterTraceListener(
                                    Path.Combine(CommonConstants.GetAppDataLocation(ProductName), "evreria-trace.log"),
                                    "unhandledLogger"));
        }

        private static void SetLogsPath()
        {
            var confPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config\log4net\log4net.config");
            var logsDir = Path.Combine(CommonConstants.GetAppDataLocation(ProductName), "Logs");
            DaldeZaLogManager.SetLogsPath(confPath, logsDir);
        }

        private static void InitializeAppSettingsProvider()
        {
            var appSettings = new NameValueCollection();
            // Both sections are required: the loop throws on the first one that is missing or has
            // no keys.
            var settingsKeysToChecks = new[] { "overridableAppSettings", "immutableAppSettings" };

            foreach(var key in settingsKeysToChecks)
            {
                var section = ConfigurationManager.GetSection(key) as NameValueCollection;

                if (section is {} && section.HasKeys())
                {
                    // A key present in both sections keeps both values, which NameValueCollection
                    // reads back comma-joined: "a" and "b" give "a,b".
                    appSettings.Add(section);
                }
                else
                {
                    throw new ConfigurationErrorsException($"Config file error: section '{key}' is missing or empty");
                }
            }

            AppSettingsProvider.Initialize(appSettings);
        }

        private static void SystemEventsOnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            log.Debug($"PowerMode changed to '{e.Mode}'");
        }

        private static void SystemEventsOnEventsThreadShutdown(object sender, EventArgs e)
        {
            log.Debug("EventsThreadShutdown event raised by system");
        }

        private static void SystemEventsOnTimeChanged(object sender, EventArgs e)
        {
            log.Debug("TimeChanged event raised by system");
        }

        private static void CurrentDomainOnProcessExit(object sender, EventArgs e)
        {
            // Removes every handler Main attached. Each SystemEvents removal is wrapped on its
            // own, so a failure in one still lets the others run.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.ProcessExit -= CurrentDomainOnProcessExit;

            SafeDetachEventHandler(() => SystemEvents.PowerModeChanged -= SystemEventsOnPowerModeChanged);
            SafeDetachEventHandler(() => SystemEvents.EventsThreadShutdown -= SystemEventsOnEventsThreadShutdown);
            SafeDetachEventHandler(() => SystemEvents.TimeChanged -= SystemEventsOnTimeChanged);
        }

        private static void SafeDetachEventHandler(Action detachHandler)
        {
            try
            {
                detachHandler();
            }
            catch (Exception ex)
            {
                log.Error("Failed to detach event handlers", ex);
            }
        }
    }
}
