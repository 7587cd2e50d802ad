/*
 * Base for services whose start work runs on a background task, so OnStart returns at once. OnStop
 * cancels the shared source and waits for a start that is still running. It then runs the derived
 * stop work on its own task, but only if start finished, and disposes the source. Under the
 * service manager, waits go through the helper, which requests more time and ends the process
 * after three minutes. In an interactive session they simply block. DoStart and DoStop expose the
 * same path for tests and console runs.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using log4net;

namespace Brarovo.Troubleshooter.Service
{
    public abstract class ServiceWithStartCancellation : ServiceBase
    {
        /// <summary>
        /// Null until OnStart runs, and OnStop checks for null, so stopping without a start skips
        /// both waits.
        /// </summary>
        private Task startServicesTask;

        [NotNull]
        private readonly ILog log = LogManager.GetLogger(typeof(ServiceWithStartCancellation));

        /// <summary>
        /// Cancelled and then disposed in OnStop, so one instance covers a single start and stop.
        /// </summary>
        [NotNull]
        protected readonly CancellationTokenSource CancellationToken = new CancellationTokenSource();

        protected ServiceWithStartCancellation()
        {
        }

        protected abstract void StartServices();

        protected abstract void StopServices();

        protected override void OnStart(string[] args)
        {
            log.InfoFormat("Starting {0}", GetType().Name);
            // The token only prevents the task from starting if it is cancelled first. To react to
            // a later stop, StartServices has to check the protected source itself.
            startServicesTask = Task.Factory.StartNew(StartServices, CancellationToken.Token,
                                                      TaskCreationOptions.LongRunning, TaskScheduler.Current);
        }

        protected override void OnStop()
        {
            try
            {
                log.InfoFormat("{0} stopping...", GetType().Name);
            }
            catch (Exception exception)
            {
                log.Error("Some problem has occurred while stopping the service.", exception);
            }

            try
            {
                CancellationToken.Cancel();
                // Status is read right after Cancel. A start task that never began may already be
                // Canceled, and is then neither waited on nor followed by StopServices.
                if (startServicesTask != null && startServicesTask.Status == TaskStatus.Running)
                {
                    if (!Environment.UserInteractive)
                    {
                        WindowsServiceHelper.WaitForPendingOperation(this, startServicesTask);
                    }
                    else
                    {
                        startServicesTask.Wait();
                    }
                }

                // StopServices runs only when StartServices ran to completion. It is given no
                // token, so it runs even though the shared source is already cancelled.
                if (startServicesTask != null && startServicesTask.Status == TaskStatus.RanToCompletion)
                {
                    Task task = Task.Factory.StartNew(StopServices, System.Threading.CancellationToken.None,
                                                      TaskCreationOptions.LongRunning, TaskScheduler.Current);
                    if (!Environment.UserInteractive)
                    {
                        WindowsServiceHelper.WaitForPendingOperation(this, task);
                    }
                    else
                    {
                        task.Wait();
                    }
                }
                // Disposed only after both waits, because the start task may still read its token
                // until it finishes.
                CancellationToken.Dispose();
            }
            catch (Exception exception)
            {
                // Any failure in cancelling, waiting or stopping is logged as fatal and rethrown
                // to the caller.
                log.Fatal("Fatal problem has occurred while stopping the service.", exception);
                throw;
            }
        }

        /// <summary>
        /// Public method for use in testing
        /// </summary>
        public void DoStart()
        {
            OnStart(new[] {string.Empty});
        }

        /// <summary>
        /// Public method for use in testing
        /// </summary>
        public void DoStop()
        {
            OnStop();
        }
    }
}
