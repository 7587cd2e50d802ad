/*
 * Base for Quartz jobs. Execute wraps the subclass's ExecuteInternal in job logging, a
 * process-wide reader/writer lock, an on/off check from JobSettings, success statistics and a rule
 * for refiring after failure. Non-exclusive jobs share the read lock and can overlap, while an
 * exclusive job takes the write lock and runs alone among all BaseJob subclasses. SessionManager,
 * JobSettings and SuccessStatistics are set as properties before Execute, and RefireCount caps how
 * many immediate refires are requested.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using jalneLio.Base.Configuration.Statistics;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks.Logging;
using jalneLio.Common.Logging;
using Quartz;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
	/// <summary>
	/// Quartz does not run two instances of the same job definition at once. The static lock below
	/// orders different jobs against each other.
	/// </summary>
	[DisallowConcurrentExecution]
	public abstract class BaseJob : IInterruptableJob, IJob, ISlimJob
	{
		/// <summary>
		/// Static, so one lock is shared by every BaseJob subclass in the process. NoRecursion
		/// makes a thread that re-enters the lock throw.
		/// </summary>
		private static readonly ReaderWriterLockSlim LockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

		private const string ReadLock = "lock";

		private const string WriteLock = "exclusive lock";

		private static readonly TimeSpan LogTimeSpan = TimeSpan.FromMinutes(5.0);

		private static readonly TimeSpan WaitLockTimeout = TimeSpan.FromHours(1.0);

		private readonly Stopwatch stopWatch = new Stopwatch();

		protected readonly ILog Log;

		public bool IsExclusive { get; set; }

		private string LockType
		{
			get
			{
				if (!IsExclusive)
				{
					return ReadLock;
				}
				return WriteLock;
			}
		}

		private string Name => GetType().Name;

		private bool ShouldBeExecuted
		{
			get
			{
				// A job that is not listed in JobSettings runs, and so does every job when
				// JobSettings is null.
				if (JobSettings == null || !JobSettings.TryGetValue(GetType(), out var settings))
				{
					return true;
				}
				return settings.Value;
			}
		}

		/// <summary>
		/// Maximum number of refires; e.g. with 3, attempts whose context.RefireCount is 0, 1 or 2
		/// can request a refire, and the attempt with 3 cannot.
		/// </summary>
		public int RefireCount { get; set; }

		public ISessionManager SessionManager { get; set; }

		public ISessionManager ReadOnlySessionManager { get; set; }

		public IDictionary<Type, SharedSettings<bool>> JobSettings { get; set; }

		public ISuccessStatistics SuccessStatistics { get; set; }

		protected BaseJob()
		{
			Log = DaldeZaLogManager.GetLogger(GetType());
		}

		public void Execute(IJobExecutionContext context)
		{
			// The Quartz entry point passes a default CancellationToken, which can never be
			// cancelled.
			Execute(new SlimJobExecutionContext(context));
		}

		public void Execute(ISlimJobExecutionContext context)
		{
			JobLogHelper.LogJob(Log, GetType(), jobLogger =>
			{
				// If the lock is not taken within WaitLockTimeout (one hour), the attempt counts
				// as failed and may be refired. The release in the finally below is only reached
				// once the lock is held.
				if (!GetReadOrWriteLock())
				{
					TryTrackAttempt(context.JobName, isSuccess: false);
					string reason = "Cannot get job lock for " + Name + ".";
					jobLogger.SetException(new Exception(reason));
					ThrowRefireExceptionIfNeeded(context, reason);
				}
				else
				{
					try
					{
						jobLogger.AddLoggedParam(JobLoggedParams.Attempt, context.RefireCount);
						Log.Info(Name + " started.");
						JobExceptionHandler jobExceptionHandler = new JobExceptionHandler(jobLogger);
						try
						{
							// A cancellation throws into the catch below and counts as a failed
							// attempt.
							context.CancellationToken.ThrowIfCancellationRequested();
							if (ShouldBeExecuted)
							{
								// Exceptions the subclass reports through the handler without
								// throwing become LastException. That makes the attempt count as
								// failed, and it may still trigger a refire.
								ExecuteInternal(context, jobExceptionHandler);
							}
							else
							{
								Log.Info(Name + " is disabled via JobSettings.");
							}
						}
						catch (Exception ex)
						{
							Log.InfoFormat("{0} finished with error. Attempt = {1}/{2}. Exception: {3}", Name, context.RefireCount, RefireCount, ex);
							jobExceptionHandler.Fire(ex);
							TryTrackAttempt(context.JobName, isSuccess: false);
							ThrowRefireExceptionIfNeeded(context, jobExceptionHandler);
							// When refires remain, ThrowRefireExceptionIfNeeded throws a
							// JobExecutionException. Otherwise the exception ends here, after
							// being logged and recorded.
							return;
						}
						TryTrackAttempt(context.JobName, jobExceptionHandler.LastException == null);
						Log.InfoFormat("{0} finished successfully{1}.", Name, (jobExceptionHandler.LastException == null) ? "" : " with caught exceptions inside");
						ThrowRefireExceptionIfNeeded(context, jobExceptionHandler);
					}
					finally
					{
						// The lock is released even when a refire exception propagates.
						ExitReadOrWriteLock();
					}
				}
			});
		}

		protected abstract void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler);

		/// <summary>
		/// Only logs; it does not stop ExecuteInternal.
		/// </summary>
		public void Interrupt()
		{
			Log.ErrorFormat("{0} was interrupted.", GetType());
		}

		private bool GetReadOrWriteLock()
		{
			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat("{0} is trying acquire {1}...", Name, LockType);
			}
			stopWatch.Start();
			// Time spent waiting and time spent holding the lock are logged only at debug level,
			// and only when above LogTimeSpan (five minutes).
			bool lockTaken = IsExclusive ? LockSlim.TryEnterWriteLock(WaitLockTimeout) : LockSlim.TryEnterReadLock(WaitLockTimeout);
			if (Log.IsDebugEnabled && stopWatch.Elapsed > LogTimeSpan)
			{
				Log.DebugFormat("{0} has been acquiring {1} for {2}.", Name, LockType, stopWatch.Elapsed);
			}
			// Restarting after the lock is taken makes the elapsed time checked in
			// ExitReadOrWriteLock the time the lock was held.
			stopWatch.Restart();
			return lockTaken;
		}

		private void ExitReadOrWriteLock()
		{
			// Must match the mode used in GetReadOrWriteLock, so IsExclusive must not change while
			// the lock is held.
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
				// Falls back to the type name when the context has no job name.
				SuccessStatistics.TrackAttempt(jobName ?? GetType().Name, isSuccess);
			}
			else
			{
				Log.Warn("JobStatistics instance is null.");
			}
		}

		private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			// Refires only when an exception was recorded and attempts remain. RefireImmediately
			// asks Quartz to run the job again at once.
			if (exceptionHandler.LastException != null && context.RefireCount < RefireCount)
			{
				Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due exception:{Environment.NewLine}{exceptionHandler.LastException}");
				throw new JobExecutionException
				{
					RefireImmediately = true
				};
			}
		}

		private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, string reason)
		{
			if (context.RefireCount < RefireCount)
			{
				Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due reason: {reason}");
				throw new JobExecutionException
				{
					RefireImmediately = true
				};
			}
		}
	}
}
