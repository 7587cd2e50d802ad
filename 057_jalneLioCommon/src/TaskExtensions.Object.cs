/*
 * Runs delegates on new tasks while carrying the caller's correlation, organization, CRM, unique
 * and job ids and both thread cultures to the worker thread. Each method first captures these
 * values into a ThreadContextData on the calling thread, then suppresses ExecutionContext flow so
 * nothing else travels implicitly, and restores the captured values inside the task. Inside the
 * task, RestoreThreadContextDataAndRegister applies the values and registers the task with
 * ThreadDiagnostics under a "task:" tag. The returned id is unregistered in a finally block, so
 * the registration ends even when the delegate throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Diagnostics;
using jalneLio.Common.Logging;

namespace jalneLio.Common
{
    public static partial class TaskExtensions
    {
        private const TaskCreationOptions DefaultTaskCreationOptions = TaskCreationOptions.DenyChildAttach;

        /// <summary>
        /// Of these overloads, this is the only one that adds LongRunning, which asks the scheduler
        /// for a dedicated thread instead of a pool thread. The token only stops a task that has
        /// not started yet; the action never receives it.
        /// </summary>
        public static Task StartLongSeparateThread(this TaskFactory factory, Action action, CancellationToken? cancellationToken = null, TaskScheduler taskScheduler = null)
        {
            // Built before SuppressFlow, so it reads the caller's ambient values rather than the
            // worker thread's.
            var ctxData = new ThreadContextData();

            // Disposing the flow control at the end of the using block turns flow back on for the
            // caller; only the task started inside it runs without the caller's ExecutionContext.
            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(() =>
                {
                    // The tag uses action.Target's type, or the method's declaring type when the
                    // Target is null, as for a static method.
                    var registration = RestoreThreadContextDataAndRegister(ctxData, (action.Target?.GetType() ?? action.Method.DeclaringType)?.FullName + "." + action.Method.Name);
                    // The finally pairs every successful registration with exactly one Unregister,
                    // whether the action returns or throws.
                    try
                    {
                        action();
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registration);
                    }
                }, cancellationToken ?? CancellationToken.None, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach, taskScheduler ?? TaskScheduler.Default);
            }
        }
        
        /// <summary>
        /// Passes DenyChildAttach without LongRunning, so under the default scheduler the work is
        /// queued like an ordinary task.
        /// </summary>
        public static Task StartLong(this TaskFactory factory, Action action, CancellationToken? cancellationToken = null, TaskScheduler taskScheduler = null)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                // StartLongKeepContext is called inside the suppressed region, so the task it
                // creates does not inherit the caller's ExecutionContext.
                return factory.StartLongKeepContext(action, ctxData, cancellationToken, taskScheduler);
            }
        }

        /// <summary>
        /// Does not suppress flow itself and takes already captured context data, so one snapshot
        /// can be reused for several tasks. Calling it directly lets the ExecutionContext flow as
        /// well.
        /// </summary>
        public static Task StartLongKeepContext(this TaskFactory factory, Action action, ThreadContextData contextData, CancellationToken? cancellationToken = null, TaskScheduler taskScheduler = null)
        {
            return factory.StartNew(() =>
                {
                    var registration = RestoreThreadContextDataAndRegister(contextData, (action.Target?.GetType() ?? action.Method.DeclaringType)?.FullName + "." + action.Method.Name);
                    try
                    {
                        action();
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registration);
                    }
                }, cancellationToken ?? CancellationToken.None, 
                TaskCreationOptions.DenyChildAttach,
                taskScheduler ?? TaskScheduler.Default);
        }

        /// <summary>
        /// Passes obj to the action when it runs, so the caller needs no closure, and always uses
        /// the default scheduler.
        /// </summary>
        public static Task StartLong<T>(this TaskFactory factory, T obj, Action<T> action, CancellationToken? token = null)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(() =>
                {
                    var registration = RestoreThreadContextDataAndRegister(ctxData, (action.Target?.GetType() ?? action.Method.DeclaringType)?.FullName + "." + action.Method.Name);
                    try
                    {
                        action(obj);
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registration);
                    }
                }, token ?? CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Immutable snapshot of the ambient ids and the current thread's culture and UI culture,
        /// taken when the constructor runs.
        /// </summary>
        public readonly struct ThreadContextData
        {
            /// <summary>
            /// Runs for new ThreadContextData(), so each capture in this class reads the current
            /// values at that moment.
            /// </summary>
            public ThreadContextData()
            {
                CorrelationId = ThroughCorrelationId.CorrelationId;
                OrganizationId = ThroughOrganizationId.OrganizationId.Value;
                CrmId = ThroughOrganizationId.CrmId.Value;
                XUniqueId = ThroughXUniqueId.XUniqueId;
                JobExecutionId = ThroughJobId.JobExecutionId;
                Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                UiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            }
            public Guid CorrelationId { get; }
            public string OrganizationId { get; }
            public string CrmId { get; }
            public string XUniqueId { get; }
            public string JobExecutionId { get; }
            public System.Globalization.CultureInfo Culture { get; }
            public System.Globalization.CultureInfo UiCulture { get; }
        }

        /// <summary>
        /// The Guid returned here is the key that the task bodies later pass to
        /// ThreadDiagnostics.Unregister.
        /// </summary>
        private static Guid RegisterThread(string tag)
        {
            var id = Diagnostics.ThreadDiagnostics.Register(tag);
            return id;
        }
        private static void RestoreThreadContextData(ThreadContextData contextData)
        {
            ThroughCorrelationId.CorrelationId = contextData.CorrelationId;
            ThroughXUniqueId.XUniqueId = contextData.XUniqueId;
            ThroughOrganizationId.SetOrganizationId(contextData.OrganizationId);
            ThroughOrganizationId.SetCrmId(contextData.CrmId);
            ThroughJobId.JobExecutionId = contextData.JobExecutionId;
            System.Threading.Thread.CurrentThread.CurrentCulture = contextData.Culture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = contextData.UiCulture;
        }
        /// <summary>
        /// Applies the context before registering and prefixes the tag, so a tag "My.Worker.Run" is
        /// registered as "task:My.Worker.Run".
        /// </summary>
        private static Guid RestoreThreadContextDataAndRegister(ThreadContextData contextData, string tag)
        {
            RestoreThreadContextData(contextData);
            var registrationId = RegisterThread("task:" + tag);
            return registrationId;
        }
    }
}
