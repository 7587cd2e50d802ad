/*
 * Adds more ways to start work with the caller's captured context, plus a timed wait on a task.
 * The StartDetached overloads only restore the captured context on the worker. The StartLong
 * overloads in this file also register the task with ThreadDiagnostics and unregister it in a
 * finally block. Async delegates are started with StartNew and then Unwrap, so the returned task
 * follows the whole asynchronous operation and not just its first synchronous part. Every overload
 * captures ThreadContextData before suppressing ExecutionContext flow, the same way as the other
 * part of this class.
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
        /// <summary>
        /// Restores the captured context but never registers with ThreadDiagnostics. The token only
        /// prevents a task that has not started yet from running.
        /// </summary>
        public static Task StartDetached<T>(this TaskFactory factory, T obj,  Action<T> action, CancellationToken? token = null)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(() =>
                {
                    // Must run before the action so that code inside it sees the caller's ids and
                    // cultures.
                    RestoreThreadContextData(ctxData);
                    action(obj);
                }, token ?? CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Same as StartDetached apart from LongRunning, which asks the default scheduler for a
        /// dedicated thread.
        /// </summary>
        public static Task StartDetachedLongRunning<T>(this TaskFactory factory, T obj, Action<T> action, CancellationToken? token = null)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(() =>
                {
                    RestoreThreadContextData(ctxData);
                    action(obj);
                }, token ?? CancellationToken.None, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// No cancellation token is accepted, so CancellationToken.None is passed.
        /// </summary>
        public static Task<TRes> StartDetached<T, TRes>(this TaskFactory factory, T arg,  Func<T, Task<TRes>> func)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {

                // An async lambda makes StartNew return a Task of Task of TRes. Unwrap turns this
                // into one task that finishes with func's result or its failure; without it,
                // callers would see completion as soon as the first await yields.
                return factory.StartNew(async () =>
                {
                    RestoreThreadContextData(ctxData);
                    return await func(arg);
                }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default).Unwrap();
            }
        }

        public static Task StartDetached<T>(this TaskFactory factory, T arg,  Func<T, Task> func)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(async () =>
                {
                    RestoreThreadContextData(ctxData);
                    await func(arg);
                }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// The tag joins the declaring type's full name, a dot and the delegate's ToString text.
        /// </summary>
        public static Task<TRes> StartLong<T, TRes>(this TaskFactory factory, T arg, Func<T, TRes> func, CancellationToken? token = null)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(() =>
                {
                    var registration = RestoreThreadContextDataAndRegister(ctxData, $"{func.Method.DeclaringType?.FullName}.{func}");

                    try
                    {
                        return func(arg);
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registration);
                    }
                }, token ?? CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// The finally runs only after the awaited task ends, so the registration lasts for the
        /// whole asynchronous operation, even if it resumes on another thread.
        /// </summary>
        public static Task StartLong<T>(this TaskFactory factory, T arg,  Func<T, Task> func)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(async () =>
                {
                    var registrationId = RestoreThreadContextDataAndRegister(ctxData, $"{func.Method.DeclaringType?.FullName}.{func}");

                    try
                    {
                        await func(arg);
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registrationId);
                    }
                }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// Like the Func overload with an argument, but the function takes no input. The optional
        /// token only affects whether the task starts.
        /// </summary>
        public static Task<TRes> StartLong<TRes>(this TaskFactory factory, Func<TRes> func, CancellationToken? cancellationToken = null)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(() =>
                {
                    var registration = RestoreThreadContextDataAndRegister(ctxData, $"{func.Method.DeclaringType?.FullName}.{func}");

                    try
                    {
                        return func();
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registration);
                    }
                }, cancellationToken ?? CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Combines the async registration of the overload above with a result. Unwrap makes the
        /// returned task carry func's value or its exception.
        /// </summary>
        public static Task<TRes> StartLong<T, TRes>(this TaskFactory factory, T arg, Func<T, Task<TRes>> func)
        {
            var ctxData = new ThreadContextData();

            using (ExecutionContext.SuppressFlow())
            {
                return factory.StartNew(async () =>
                {
                    var registrationId = RestoreThreadContextDataAndRegister(ctxData, $"{func.Method.DeclaringType?.FullName}.{func}");

                    try
                    {
                        return await func(arg);
                    }
                    finally
                    {
                        ThreadDiagnostics.Unregister(registrationId);
                    }
                }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// Waits at most timeoutMs milliseconds. For example, with a timeout of 500 and a task that
        /// needs 2 seconds, it returns default(TResult), such as null or 0, while the task keeps
        /// running in the background.
        /// </summary>
        public static async Task<TResult> WaitOrDefaultAsync<TResult>(this Task<TResult> task, int timeoutMs)
        {

            if (await Task.WhenAny(task, Task.Delay(timeoutMs)) == task)
            {
                // Awaiting the finished task, rather than reading Result, rethrows its original
                // exception.
                return await task;
            }

            return default;
        }
    }
}
