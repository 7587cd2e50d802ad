/*
 * Common run logic for the Quartz jobs. Each run is wrapped in a job logger, guarded by one
 * reader-writer lock shared across all BaseJob subclasses, skipped when JobSettings disables its
 * type, and recorded as a success or failure in SuccessStatistics. Subclasses supply only
 * ExecuteInternal and may report caught errors through the exception handler they receive. A
 * failed run, or one that reported an error, throws Quartz.JobExecutionException with immediate
 * refire while the context's attempt count is below RefireCount; after that the run ends without
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Quartz;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;
using Environment = System.Environment;

namespace midaRex.Pos.Synchronization.Jobs
{
    public abstract class BaseJob : IJob, ISlimJob
    {
        private const string ReadLockName = "lock";
        private const string WriteLockName = "exclusive lock";
        protected readonly ILog Log;
        /// <summary>
        /// Static, so an exclusive job takes the write lock and waits for every other job to
        /// finish, while non-exclusive jobs hold the read lock together. NoRecursion means a thread
        /// that already holds the lock cannot enter it again.
        /// </summary>
        private static readonly ReaderWriterLockSlim LockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Per-instance timer used only for debug logging of how long the lock was awaited and then
        /// held.
        /// </summary>
        private readonly Stopwatch stopWatch = new Stopwatch();
        private static readonly TimeSpan LogTimeSpan = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan WaitLockTimeout = TimeSpan.FromHours(1);

        protected BaseJob()
        {
            Log = DaldeZaLogManager.GetLogger(GetType());
        }

        public bool IsExclusive { get; set; }

        private string LockType => IsExclusive ? WriteLockName : ReadLockName;

        private string Name => GetType().Name;

        /// <summary>
        /// True when JobSettings is null, has no entry for this job type, or has an entry whose
        /// value is true.
        /// </summary>
        private bool ShouldBeExecuted => JobSettings == null || !JobSettings.TryGetValue(GetType(), out SharedSettings<bool> shouldBeStarted) || shouldBeStarted.Value;

        public int RefireCount { get; set; }

        public ISessionManager SessionManager { get; set; }

        public IDictionary<Type, SharedSettings<bool>> JobSettings { get; set; }

        public ISuccessStatistics SuccessStatistics { get; set; }

        public Task Execute(IJobExecutionContext context)
        {
            // Quartz entry point: it runs synchronously and passes a default token, which is never
            // cancelled, so the cancellation check below does not fire on this path.
            Execute(new SlimJobExecutionContext(context.RefireCount, context.JobDetail.Key.Name, default));
            return Task.CompletedTask;
        }
        
        public void Execute(ISlimJobExecutionContext context)
        {
            JobLogHelper.LogJob(Log, GetType(), jobLogger =>
            {
                // When the lock is not obtained within an hour, the run counts as failed and is
                // refired if attempts remain; nothing is released because nothing was taken.
                if (!GetReadOrWriteLock())
                {
                    TryTrackAttempt(context.JobName, false);
                    string reason = "Cannot get job lock for " + Name + ".";
                    jobLogger.SetException(new Exception(reason));
                    ThrowRefireExceptionIfNeeded(context, reason);
                    return;
                }
                try
                {
                    jobLogger.AddLoggedParam(JobLoggedParams.Attempt, context.RefireCount);
                    Log.Info(Name + " started.");
                    var exceptionHandler = new JobExceptionHandler(jobLogger);
                    try
                    {
                        context.CancellationToken.ThrowIfCancellationRequested();
                        if (ShouldBeExecuted)
                        {
                            ExecuteInternal(context, exceptionHandler);
                        }
                        else
                        {
                            Log.Info(Name + " is disabled via JobSettings.");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.InfoFormat("{0} finished with error. Attempt = {1}/{2}. Exception: {3}", Name, context.RefireCount, RefireCount, e);
                        exceptionHandler.Fire(e);
                        TryTrackAttempt(context.JobName, false);
                        // A refire exception thrown here still passes through the finally below,
                        // so the lock is released before Quartz sees it.
                        ThrowRefireExceptionIfNeeded(context, exceptionHandler);
                        return;
                    }

                    // Success means ExecuteInternal returned and never called Fire; a job that
                    // caught and reported an error is counted as failed and is still refired
                    // below.
                    TryTrackAttempt(context.JobName, exceptionHandler.LastException == null);
                    Log.InfoFormat("{0} finished successfully{1}.", Name, exceptionHandler.LastException == null ? string.Empty : " with caught exceptions inside");

                    ThrowRefireExceptionIfNeeded(context, exceptionHandler);
                }
                finally
                {
                    ExitReadOrWriteLock();
                }
            });
        }

        public void Interrupt()
        {
            Log.ErrorFormat("{0} was interrupted.", GetType());
        }

        protected abstract void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler);

        private bool GetReadOrWriteLock()
        {
            if (Log.IsDebugEnabled) Log.DebugFormat("{0} is trying acquire {1}...", Name, LockType);
            stopWatch.Start();

            bool result = IsExclusive
                ? LockSlim.TryEnterWriteLock(WaitLockTimeout)
                : LockSlim.TryEnterReadLock(WaitLockTimeout);

            if (Log.IsDebugEnabled && stopWatch.Elapsed > LogTimeSpan)
            {
                Log.DebugFormat("{0} has been acquiring {1} for {2}.", Name, LockType, stopWatch.Elapsed);
            }
            // Restarting after acquisition makes the elapsed time checked on exit cover only the
            // time the lock was held.
            stopWatch.Restart();

            return result;
        }

        private void ExitReadOrWriteLock()
        {
            if (IsExclusive)
            {
                LockSlim.ExitWriteLock();
            }
            else
            {
                LockSlim.ExitReadLock();
            }
            if (Log.IsDebugEnabled && stopWatch.Elapsed > LogTimeSpan)
            {
                Log.DebugFormat("Job {0} has been holding {1} for {2}.", Name, LockType, stopWatch.Elapsed);
            }
        }

        private void TryTrackAttempt(string jobName, bool isSuccess)
        {
            if (SuccessStatistics != null)
            {
                // The Quartz path passes the job key name; a null name falls back to the class
                // name.
                SuccessStatistics.TrackAttempt(jobName ?? GetType().Name, isSuccess);
            }
            else
            {
                Log.Warn("JobStatistics instance is null.");
            }
        }

        private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            if (exceptionHandler.LastException == null)
            {
                return;
            }
            // With RefireCount 2, attempts 0 and 1 throw for an immediate refire, and attempt 2
            // returns quietly, leaving the error only in the logs.
            if (context.RefireCount < RefireCount)
            {
                Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due exception:{Environment.NewLine}{exceptionHandler.LastException}");
                throw new Quartz.JobExecutionException { RefireImmediately = true };
            }
        }

        private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, string reason)
        {
            if (context.RefireCount < RefireCount)
            {
                Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due reason: {reason}");
                throw new Quartz.JobExecutionException { RefireImmediately = true };
            }
        }
    }
}
