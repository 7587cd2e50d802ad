using System;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using log4net;

namespace Brarovo.Troubleshooter.Service
{
    /// <summary>
    /// Вспомогательный класс для работы с Windows-службами
    /// </summary>
    public static class WindowsServiceHelper
    {
        /// <summary>
        /// This is the total time allowed for a pending start or stop. Once it is spent, the
        /// process is killed.
        /// </summary>
        private static readonly TimeSpan PendingOperationTimeout = TimeSpan.FromMinutes(3);
        private static readonly TimeSpan PendingOperationRequestTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Each request asks the manager for 10 s, matching the 10 s poll. The manager therefore
        /// always has more granted time than the next check needs.
        /// </summary>
        private static readonly TimeSpan PendingOperationAdditionalTime = TimeSpan.FromSeconds(10);

        [NotNull]
        private static readonly ILog Log = LogManager.GetLogger(typeof(WindowsServiceHelper));

        /// <summary>
        /// Ожидает исполнения переданной задачи
        /// </summary>
        /// <param name="service">Windows-служба</param>
        /// <param name="threadBody">Задача</param>
        /// <remarks>
        /// Данный метод:
        /// 1) прерывает исполнение основного потока обработчика событий диспетчера службы на время <see cref="PendingOperationTimeout"/>
        /// 2) вызывает <see cref="ServiceBase.RequestAdditionalTime"/> пока не истечёт время <see cref="PendingOperationTimeout"/> |
        /// </remarks>
        public static void WaitForPendingOperation([NotNull] ServiceBase service, [NotNull] Task threadBody)
        {
            DateTime start = DateTime.Now;

            do
            {
                //прерываем выполнение основного потока, в ожидании завершения обработчика события Start и поступления нового PendingStart'a/Stop'a/Continue'a
                if (threadBody.Wait(PendingOperationRequestTimeout))
                {
                    return;
                }

                // RequestAdditionalTime only has an effect while a start, stop, pause or continue
                // is pending with the service control manager.
                service.RequestAdditionalTime((int)PendingOperationAdditionalTime.TotalMilliseconds);

            } while (DateTime.Now.Subtract(start) <= PendingOperationTimeout);

            // Exits the whole process with code 1 rather than throwing, so a hung task cannot keep
            // the service stuck in a pending state.
            service.ExitCode = 1;
            Environment.Exit(1);
        }

        /// <summary>
        /// Запускает указанный тип приложения как windows-service-лоадер или консоль (если запуск из консоли)
        /// </summary>
        public static void RunAsServiceOrConsole<T>()
            where T : ServiceWithStartCancellation, new()
        {
            string serviceTypeName = typeof(T).Name;

            try
            {
                T service = new T();

                // Mono reports UserInteractive false always; outside Windows the console is the way to run.
                if (Environment.UserInteractive || Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Console.Error.WriteLine();
                    Console.WriteLine();
                    Log.InfoFormat("Start {0} as console at {1}", serviceTypeName, DateTime.Now);
                    service.DoStart();

                    Log.InfoFormat("{0} started. Enter 'stop' to exit..", serviceTypeName);

                    // Only the exact, case-sensitive line "stop" ends the loop. When input is
                    // closed, ReadLine returns null at once: the service goes on running and input
                    // is read again a second later.
                    string line;
                    while ((line = Console.ReadLine()) != "stop")
                    {
                        if (line == null)
                            Thread.Sleep(1000);
                    }

                    service.DoStop();
                }
                else
                {
                    Log.InfoFormat("Start {0} as service at {1}", serviceTypeName, DateTime.Now);
                    ServiceBase.Run(service);
                }
            }
            catch (Exception exception)
            {
                // Any exception from construction, start or stop is caught and logged only at Info
                // level, and the process then exits normally.
                Log.InfoFormat("Unexpected {0} service error: {1}", serviceTypeName, exception);
            }
        }
    }
}
