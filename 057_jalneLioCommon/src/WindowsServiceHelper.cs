using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

using jalneLio.Common.Logging;

namespace jalneLio.Common {
    public static class WindowsServiceHelper {
        private static readonly TimeSpan PendingOperationTimeout = TimeSpan.FromMinutes(3);
        private static readonly TimeSpan PendingOperationRequestTimeout = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan PendingOperationAdditionalTime = TimeSpan.FromSeconds(10);

        private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(WindowsServiceHelper));

        /// <summary>
        /// Wait until execute service OnStart/OnStop method. Execute on separate thread.
        /// Workaround to fix problems above windows service API.
        /// </summary>
        public static void WaitForPendingOperation(ServiceBase service, Task threadBody)
        {
            var start = SystemTime.Now;
            // With a 3 minute limit and 10 second waits, up to about 18 extensions of 10 seconds
            // each are requested before the process is forced to exit.
            while (SystemTime.Now.Subtract(start) <= PendingOperationTimeout)
            {
                if (threadBody.Wait(PendingOperationRequestTimeout))
                {
                    return;
                }
                // Each request buys 10 seconds, the same as the wait, so the service manager's
                // deadline never lapses between checks.
                service.RequestAdditionalTime((int)PendingOperationAdditionalTime.TotalMilliseconds);
            }

            log.Info("Forced service stop...");
            // The exit code is set first so the non-zero result is reported, then the process ends
            // without finishing the pending work.
            service.ExitCode = 1;
            Environment.Exit(1);
        }

        [Obsolete("С переходом на Autofac использовать перегруженный метод")]
        public static void RunAsServiceOrConsole<T>()
            where T : ServiceWithStartCancellation, new()
        {
            RunAsServiceOrConsole(new T());
        }

        /// <summary>
        /// Запуск приложения или как консоли или как сервиса в соответствии с настройками операционной системы.
        /// </summary>
        public static void RunAsServiceOrConsole(ServiceWithStartCancellation service)
        {
            string serviceTypeName = service.GetType().Name;
            try
            {
                // Mono reports UserInteractive false always; outside Windows the console is the way to run.
                if (Environment.UserInteractive || Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // Если интерактивный, то это - Консолька. И мы деловито стартанем себя как консольный сервис.
                    Console.Error.WriteLine();
                    Console.WriteLine();
                    log.InfoFormat("Start {0} as console at {1}", serviceTypeName, DateTime.Now);
                    service.DoStart();
                    log.InfoFormat("{0} started. Enter 'stop' to exit..", serviceTypeName);

                    // Only the exact line "stop" ends the loop. When input ends, ReadLine returns
                    // null at once: the service goes on running and input is read again a second later.
                    string line;
                    while ((line = Console.ReadLine()) != "stop")
                    {
                        if (line == null)
                            Thread.Sleep(1000);
                    }

                    // Not nessasary, but.
                    service.DoStop();
                }
                else
                {
                    // Неинтерактивный режим - это сервис - и значит его нужно правильным образом запустить.
                    // Самый популярный механизм ждать выполнения запущенного не в главной дискетке метода.
                    // Причем обращение к стандартным потокам в/в может вызывать deadlock - потому его нужно перекрыть.
                    log.InfoFormat("Start {0} as service at {1}", serviceTypeName, DateTime.Now);
                    OverrideConsoleStreams();
                    ServiceBase.Run(service);
                }
            }
            catch (Exception ex)
            {
                // Errors from start, stop or the service run are logged and swallowed, so the
                // method returns normally.
                log.InfoFormat("Unexpected {0} service error: {1}", serviceTypeName, ex);
            }
        }

        private static void OverrideConsoleStreams()
        {
            // Никакое перемапливание не поможет, если консоль присоединена.
            // Можно вообще получить некорректно работающий сервис.
            if (Debugger.IsAttached)                
                return;  

            // Only redirected streams are replaced; writes to them then go nowhere instead of
            // possibly blocking.
            if (Console.IsOutputRedirected)
                Console.SetOut(TextWriter.Null);

            if (Console.IsErrorRedirected)
                Console.SetError(TextWriter.Null);
        }
    }
}
