/*
 * Runs a service's startup work on a background task and shuts it down in a fixed order, both
 * under the Windows service manager and from a console. OnStart hands the derived class's
 * StartServices to a task tied to a shared cancellation source. OnStop cancels that source, waits
 * for a still-running start task, runs StopServices on its own task and waits for it too. The
 * public Do methods wrap these protected calls for console hosting.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Logging;

namespace jalneLio.Common {
    /// <summary>
    /// Класс - аналог ServiceBase
    /// умеет грамотно останавливать сервис, если он не завершил
    /// свою работу вовремя
    /// </summary>
    public abstract class ServiceWithStartCancellation : ServiceBase {
        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(ServiceWithStartCancellation));

        private Task startServicesTask;

        private readonly object tokenLock = new object();

        // Виден в классах наследниках для опроса на завершение.
        protected CancellationTokenSource CancellationToken = new CancellationTokenSource();

        protected override void OnStart(string[] args)
        {
            log.InfoFormat("Starting {0}", GetType().Name);

            CreateServiceTask();
        }

        protected override void OnStop()
        {
            // Logging has its own guard so that a logging failure cannot skip the stop sequence
            // below.
            try
            {
                log.InfoFormat("{0} stopping...", GetType().Name);
            }
            catch (Exception ex)
            {
                log.Error("Some problem has occurred while stopping the service.", ex);
            }

            try
            {
                CancellationToken.Cancel();

                // Only a task in the Running state is waited on; a finished task, or a null one
                // after DoStop, is skipped.
                if ((startServicesTask != null) && (startServicesTask.Status == TaskStatus.Running))
                {
                    // Under the service manager, the helper waits in 10-second slices and keeps
                    // requesting extra time. After about three minutes it exits the process with
                    // code 1. A console run blocks until the task ends.
                    if (!Environment.UserInteractive)
                    {
                        WindowsServiceHelper.WaitForPendingOperation(this, startServicesTask);
                    }
                    else
                    {
                        startServicesTask.Wait();
                    }
                }

                var stopServicesTask = Task.Factory.StartLong(() =>
                {
                    StopServices();
                });

                if (!Environment.UserInteractive)
                {
                    WindowsServiceHelper.WaitForPendingOperation(this, stopServicesTask);
                }
                else
                {
                    stopServicesTask.Wait();
                }

                // Disposed here, so a later DoStartAgain must create a new source before starting
                // again.
                CancellationToken.Dispose();
                log.Debug("Base service is stopped.");
            }
            catch (Exception ex)
            {
                log.Fatal("Fatal problem has occurred while stopping the service.", ex);
                // The exception is rethrown after logging, so the caller still sees the failure.
                throw;
            }
        }
        
        /// <summary>
        /// Sealed so that derived classes use HandlePowerEvent instead. Its exceptions are logged
        /// and swallowed, and the result always comes from the base class.
        /// </summary>
        protected sealed override bool OnPowerEvent(PowerBroadcastStatus powerStatus) {
            try { 
                HandlePowerEvent(powerStatus);
            } catch (Exception ex) {
                log.Fatal("Power event handling error.", ex);                
            }            
            return base.OnPowerEvent(powerStatus);
        }

        /// <summary>
        /// Реализует обработку power-событий.
        /// </summary>
        /// <param name="powerStatus">Информация о событии</param>
        protected virtual void HandlePowerEvent(PowerBroadcastStatus powerStatus) {
        }

        // Нужно в случае вызова сервиса из консоли, методы OnStart и OnStop - protected. Идиотизм
        // реализуем публичные обертки.                
        public void DoStart()
        {            
            OnStart(new[] {string.Empty});
        }

        // Перезапуск 
        public void DoStartAgain()
        {
            log.InfoFormat("Restarting {0}", GetType().Name);
            lock (tokenLock)
            {
                // A new source is needed because the previous one was cancelled and disposed by
                // OnStop.
                CancellationToken = new CancellationTokenSource();
            }                    

            CreateServiceTask();
        }

        public void DoStop()
        {
            if (!startServicesTask.IsCompleted)
            {
                lock (tokenLock)
                {
                    CancellationToken.Cancel();
                }
            }

            // Clearing the task makes OnStop skip waiting for StartServices and go straight to
            // StopServices.
            startServicesTask = null;
            OnStop();
        }

        protected abstract void StartServices();
        protected abstract void StopServices();

        private void CreateServiceTask()
        {
            // StartServices receives no token itself, so it has to poll the protected
            // CancellationToken to notice a stop.
            startServicesTask = Task.Factory.StartLong(StartServices, CancellationToken.Token);
        }
    }
}
