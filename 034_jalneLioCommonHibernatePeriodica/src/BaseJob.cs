/*
 * Wraps each Quartz run of a job subclass in logging, a process-wide reader/writer lock, an enable
 * check, success tracking and a refire decision. Execute(IJobExecutionContext) turns the Quartz
 * context into a slim one and calls the slim Execute. That method opens a JobLogger, takes the
 * shared lock, calls the subclass's ExecuteInternal, records the attempt and releases the lock.
 * Errors reach a JobExceptionHandler, either reported by the subclass or thrown out of
 * ExecuteInternal, and its LastException decides whether a JobExecutionException asks Quartz to
 * run the job again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Quartz;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks.Logging;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
	/// <summary>
	/// Quartz will not run two instances of the same job detail at once; the static LockSlim below
	/// adds a lock shared across job types.
	/// </summary>
	[DisallowConcurrentExecution]
	public abstract class BaseJob : IJob, ISlimJob
	{
		private const string ReadLock = "lock";
		private const string WriteLock = "exclusive lock";

		/// <summary>
		/// Times the wait for the lock, then is restarted so that on exit it holds how long the
		/// lock was held.
		/// </summary>
		private readonly Stopwatch stopWatch = new Stopwatch();

		protected readonly ILog Log;

		/// <summary>
		/// Null when the setting is absent; then refires are limited only by RefireCount.
		/// </summary>
		private readonly TimeSpan? RefireTtl;

		protected BaseJob()
		{
			Log = DaldeZaLogManager.GetLogger(GetType());

			// A value of "30" gives a 30-minute limit; a non-integer value makes int.Parse throw,
			// so the job cannot be constructed.
			var refireTtl = ConfigHelper.Instance.GetValue("RefireTtlMinutes", "overridableAppSettings");
			if (refireTtl != null)
				RefireTtl = TimeSpan.FromMinutes(int.Parse(refireTtl));
		}

		public Task Execute(IJobExecutionContext context)
		{
			Execute(new SlimJobExecutionContext(context));
			return Task.CompletedTask;
		}
		
		public void Execute(ISlimJobExecutionContext context)
		{
			JobLogHelper.LogJob(Log, GetType(), jobLogger =>
				{
					// Waits up to one hour; on timeout the run counts as failed and may be
					// refired, and no release is attempted because the lock was never taken.
					if (!GetReadOrWriteLock())
					{
						TryTrackAttempt(context.JobName, false);

						var reason = $"Cannot get job lock for {Name}.";
						jobLogger.SetException(new Exception(reason));
						ThrowRefireExceptionIfNeeded(context, reason);
						return;
					}

					// This local shadows the field and times only this run, for the RefireTtl
					// check on the failure path.
					var stopWatch = Stopwatch.StartNew();
					try
					{
						jobLogger.AddLoggedParam(JobLoggedParams.Attempt, context.RefireCount);
						Log.Info(Name + " started.");

						var exceptionHandler = new JobExceptionHandler(jobLogger);
						try
						{
							context.CancellationToken.ThrowIfCancellationRequested();

							if (ShouldBeExecuted)
								ExecuteInternal(context, exceptionHandler);
							else
								Log.Info(Name + " is disabled via JobSettings.");
						}
						catch (Exception ex)
						{
							Log.Error(ex, string.Format("{0} finished with error. Attempt = {1}/{2}.", Name, context.RefireCount, RefireCount));
							exceptionHandler.Fire(ex);

							TryTrackAttempt(context.JobName, false);
							stopWatch.Stop();
							// Only this path passes the timer, so RefireTtl applies only when
							// ExecuteInternal threw; a thrown JobExecutionException still passes
							// through the finally that releases the lock.
							ThrowRefireExceptionIfNeeded(context, exceptionHandler, stopWatch);

							return;
						}

						// A run that reported exceptions through the handler counts as failed and
						// can still be refired.
						TryTrackAttempt(context.JobName, exceptionHandler.LastException == null);
						Log.InfoFormat("{0} finished successfully{1}.", Name, exceptionHandler.LastException == null ? "" : " with caught exceptions inside");
						ThrowRefireExceptionIfNeeded(context, exceptionHandler);
					}
					finally
					{
						ExitReadOrWriteLock();
					}
					
				});
		}

		protected abstract void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler);

		public void Interrupt()
		{
			Log.ErrorFormat("{0} was interrupted.", GetType());
		}

		public bool IsExclusive { get; set; }

		/// <summary>
		/// Static, so every BaseJob subclass in the process shares it: an exclusive job waits for
		/// all holders to leave and blocks the rest, while non-exclusive jobs run side by side.
		/// </summary>
		private static readonly ReaderWriterLockSlim LockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
		private static readonly TimeSpan LogTimeSpan = TimeSpan.FromMinutes(5);
		private static readonly TimeSpan WaitLockTimeout = TimeSpan.FromHours(1);

		private bool GetReadOrWriteLock()
		{
			if (Log.IsDebugEnabled)
				Log.DebugFormat("{0} is trying acquire {1}...", Name, LockType);
			stopWatch.Start();
			var result = IsExclusive ? LockSlim.TryEnterWriteLock(WaitLockTimeout) : LockSlim.TryEnterReadLock(WaitLockTimeout);
			if (Log.IsDebugEnabled && stopWatch.Elapsed > LogTimeSpan)
				Log.DebugFormat("{0} has been acquiring {1} for {2}.", Name, LockType, stopWatch.Elapsed);
			stopWatch.Restart();
			return result;
		}

		private void ExitReadOrWriteLock()
		{
			if (IsExclusive)
				LockSlim.ExitWriteLock();
			else
				LockSlim.ExitReadLock();

			if (Log.IsDebugEnabled && stopWatch.Elapsed > LogTimeSpan)
				Log.DebugFormat("Job {0} has been holding {1} for {2}.", Name, LockType, stopWatch.Elapsed);
		}

		private string LockType => IsExclusive ? WriteLock : ReadLock;

		private string Name => GetType().Name;

		private bool ShouldBeExecuted
		{
			get
			{
				SharedSettings<bool> settings;
				// A job runs unless JobSettings exists, has an entry for this exact type, and that
				// entry's Value is false.
				return JobSettings == null || !JobSettings.TryGetValue(GetType(), out settings) || settings.Value;
			}
		}

		public int RefireCount { get; set; }

		public ISessionManager SessionManager { get; set; }

		public ISessionManager ReadOnlySessionManager { get; set; }

		public IDictionary<Type, SharedSettings<bool>> JobSettings { get; set; }

		public ISuccessStatistics SuccessStatistics { get; set; }

		private void TryTrackAttempt(string jobName, bool isSuccess)
		{
			if (SuccessStatistics != null)
				SuccessStatistics.TrackAttempt(jobName ?? GetType().Name, isSuccess);
			else
			{
				Log.Warn("JobStatistics instance is null.");
			}
		}

		private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler, Stopwatch stopwatch = null)
		{
			if (exceptionHandler.LastException == null)
				return;

			// With RefireCount 3, attempts with context.RefireCount 0, 1 and 2 are refired and
			// attempt 3 is not.
			if (context.RefireCount < RefireCount)
			{
				if (RefireTtl.HasValue)
				{
					// Without a stopwatch, elapsed is null and the comparison with null is false,
					// so the refire goes ahead; with a 30-minute RefireTtl, a 45-minute failed run
					// is not refired.
					var elapsed = stopwatch?.Elapsed;
					if (elapsed > RefireTtl)
					{
						Log.Warn($"Too late to repeat job {Name}. Execution time {elapsed} more than {RefireTtl} ");
						return;
					}
				}
				Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due exception:{Environment.NewLine}{exceptionHandler.LastException}");
				throw new JobExecutionException { RefireImmediately = true };
			}
		}

		private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, string reason)
		{
			if (context.RefireCount < RefireCount)
			{
				Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due reason: {reason}");
				throw new JobExecutionException { RefireImmediately = true };
			}
		}
	}

	public class SlimJobExecutionContext : ISlimJobExecutionContext
	{
		public SlimJobExecutionContext(int refireCount, string jobName, IScheduler scheduler, CancellationToken cancellationToken)
		{
			RefireCount = refireCount;
			JobName = jobName;
			Scheduler = scheduler;
			CancellationToken = cancellationToken;
		}

		/// <summary>
		/// Passes CancellationToken.None, so the cancellation check in Execute never throws for
		/// runs built through this constructor.
		/// </summary>
		public SlimJobExecutionContext(IJobExecutionContext context) : this(context.RefireCount, context.JobDetail.Key.Name, context.Scheduler, CancellationToken.None) {}

		public int RefireCount { get; }

		public string JobName { get; }

		public IScheduler Scheduler { get; }

		public CancellationToken CancellationToken { get; }
	}

	/// <summary>
	/// Records each reported error on the job logger and keeps only the last one, which drives the
	/// refire decision.
	/// </summary>
	public sealed class JobExceptionHandler : IJobExceptionHandler
	{
		public Exception LastException { get; private set; }

		private readonly JobLogger jobLogger;

		public JobExceptionHandler(JobLogger jobLogger)
		{
			this.jobLogger = jobLogger;
		}

		public void Fire(Exception ex)
		{
			this.jobLogger.SetException(ex);
			LastException = ex;
		}
	}
}
