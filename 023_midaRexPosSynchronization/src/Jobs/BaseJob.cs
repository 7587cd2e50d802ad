/*
 * Base for scheduled jobs: Quartz calls Execute, which moves the run onto a long-running task,
 * skips it while IsBusy reports true, and builds a slim context whose token is linked to the
 * scheduler's and can expire after MaxExecutionTime. The slim Execute takes a static reader-writer
 * lock shared by every job type, so an exclusive job runs alone while the others run together. It
 * then calls ExecuteInternal, records the attempt in SuccessStatistics and throws Quartz's refire
 * exception while attempts remain. With a SyncSchedule and a simple trigger, the trigger is moved
 * to start after the run ends plus the provider's interval.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;
using Quartz;
using IJobExceptionHandler = jalneLio.Common.IJobExceptionHandler;
using SystemTime = jalneLio.Common.SystemTime;

namespace midaRex.Pos.Synchronization.Jobs
{
	public abstract class BaseJob : IJob, ISlimJob
	{
		private const string ReadLockName = "lock";
		private const string WriteLockName = "exclusive lock";

		/// <summary>
		/// Static, so one lock is shared by all BaseJob subclasses in the process; NoRecursion
		/// means a thread already holding it cannot take it again.
		/// </summary>
		private static readonly ReaderWriterLockSlim LockSlim = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

		private static readonly TimeSpan LogTimeSpan = TimeSpan.FromMinutes(5);
		/// <summary>
		/// A job that cannot get the lock within an hour fails the attempt instead of waiting
		/// longer.
		/// </summary>
		private static readonly TimeSpan WaitLockTimeout = TimeSpan.FromHours(1);

		/// <summary>
		/// Per instance: first measures the wait for the lock, then, after the restart on acquiring
		/// it, how long the lock is held; both only feed debug logs beyond LogTimeSpan.
		/// </summary>
		private readonly Stopwatch stopWatch = new Stopwatch();

		protected readonly ILog Log;

		protected BaseJob()
		{
			Log = DaldeZaLogManager.GetLogger(GetType());
		}

		public bool IsExclusive { get; set; }

		private string LockType => IsExclusive ? WriteLockName : ReadLockName;
		private string Name => GetType().Name;

		/// <summary>
		/// True when there are no settings or no entry for this type; only an entry whose value is
		/// false disables the job, and it is read on every run.
		/// </summary>
		private bool ShouldBeExecuted => JobSettings is null ||
			!JobSettings.TryGetValue(GetType(), out var jobEnabled)
			|| jobEnabled.Value;

		/// <summary>
		/// Number of immediate refires allowed after a failed attempt: with 2, attempts 0 and 1 may
		/// refire and attempt 2 ends the run, so there are at most three runs.
		/// </summary>
		public int RefireCount { get; set; }

		public ISessionManager SessionManager { get; set; }

		public IDictionary<Type, SharedSettings<bool>> JobSettings { get; set; }

		public ISuccessStatistics SuccessStatistics { get; set; }

		/// <summary>
		/// Плавающее расписание: следующий прогон назначается самим джобом после каждого выполнения.
		/// Так пауза отсчитывается от окончания прогона, а не от начала.
		/// </summary>
		public ISyncScheduleProvider SyncSchedule { private get; set; }

		public TimeSpan? MaxExecutionTime { get; set; }

		/// <summary>
		/// Признак занятости: пока он выставлен, очередной прогон пропускается.
		/// </summary>
		public Func<bool> IsBusy { private get; set; }

		public Task Execute(IJobExecutionContext context)
		{
			// Прогон идёт в отдельном долгом потоке, контекст потока прокидывается в задачу.
			return Task.Factory.StartLongKeepContext(
				() => this.ExecuteWithFixedDelay(context), new jalneLio.Common.TaskExtensions.ThreadContextData());
		}

		private void ExecuteWithFixedDelay(IJobExecutionContext context)
		{
			// Следующий прогон назначается только после выполнения текущего.
			if (this.IsBusy?.Invoke() == true)
			{
				this.Log.Warn($"{this.Name}: previous run is still in progress, this run is skipped.");
				return;
			}

			using (var cancellation = this.CreateExecutionCancellation(context))
			{
				var token = cancellation.Token;
				// Without a schedule provider, scheduler or simple trigger, the run still goes
				// ahead and the trigger keeps its own schedule.
				if (this.SyncSchedule is null || context.Scheduler is null || !(context.Trigger is ISimpleTrigger simpleTrigger))
				{
					this.Execute(CreateSlimContext(context, token));
					return;
				}

				this.Execute(CreateSlimContext(context, token));
				// Reached only if the run returns normally; a refire or any other exception skips
				// rescheduling, so the trigger keeps its current next fire time.
				this.ScheduleNextRun(context, simpleTrigger, this.SyncSchedule);
			}
		}

		private CancellationTokenSource CreateExecutionCancellation(IJobExecutionContext context)
		{
			// Linked to the scheduler token, so either a scheduler interrupt or the time limit
			// cancels the run; the caller's using disposes it after the run and rescheduling.
			var cancellation = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
			if (this.MaxExecutionTime.HasValue)
				cancellation.CancelAfter(this.MaxExecutionTime.Value);
			return cancellation;
		}

		private static SlimJobExecutionContext CreateSlimContext(IJobExecutionContext context,
			CancellationToken cancellationToken)
		{
			return new SlimJobExecutionContext(
				context.RefireCount,
				context.JobDetail.Key.Name,
				cancellationToken,
				context.Scheduler,
				context.Trigger?.Key);
		}

		private void ScheduleNextRun(IJobExecutionContext context, ISimpleTrigger simpleTrigger,
			ISyncScheduleProvider syncSchedule)
		{
			var triggerKey = context.Trigger.Key;
			// Example: a 300 second interval gives a start time of now plus 300 seconds, counted
			// from the end of this run.
			var delay = syncSchedule.GetNextInterval();
			var nextRunAt = SystemTime.NowOffset.Add(delay);

			try
			{
				// A builder taken from the current trigger keeps its key, so RescheduleJob
				// replaces that trigger rather than adding a second one.
				var nextTrigger = context.Trigger
					.GetTriggerBuilder()
					.StartAt(nextRunAt)
					.WithSimpleSchedule(x => FillSimpleSchedule(x, simpleTrigger.RepeatInterval, simpleTrigger.RepeatCount))
					.Build();

				// Blocks until the scheduler has stored the new trigger, so a failure lands in the
				// catch below.
				AsyncHelper.RunSync(() => context.Scheduler.RescheduleJob(triggerKey, nextTrigger, default));

				this.Log.Info($"{this.Name}: next run at {nextRunAt:O}, interval {delay}.");
			}
			catch (Exception ex)
			{
				this.Log.Error($"{this.Name}: cannot reschedule trigger {triggerKey}; the existing schedule is kept.", ex);
			}
		}

		/// <summary>
		/// The interval is truncated to whole seconds with a floor of one: 90.7 seconds becomes 90,
		/// and 0.5 seconds becomes 1.
		/// </summary>
		private static void FillSimpleSchedule(SimpleScheduleBuilder builder, TimeSpan repeatInterval, int repeatCount)
		{
			// Интервал и число повторов переносятся из текущего триггера.
			builder.WithIntervalInSeconds(Math.Max(1, (int)repeatInterval.TotalSeconds));
			// A negative repeat count means repeat forever.
			if (repeatCount >= 0)
				builder.WithRepeatCount(repeatCount);
			else
				builder.RepeatForever();
			// On a misfire the trigger fires at once and keeps its remaining repeat count.
			builder.WithMisfireHandlingInstructionNowWithExistingCount();
		}

		public void Execute(ISlimJobExecutionContext context)
		{
			JobLogHelper.LogJob(Log, GetType(), jobLogger =>
			{
				// A missed lock counts as a failed attempt; the lock is not held, so the return
				// comes before the try and its finally.
				if (!GetReadOrWriteLock())
				{
					TryTrackAttempt(context.JobName, false);
					var exceptionMessage = $"Cannot get job lock for {Name}.";
					jobLogger.SetException(new Exception(exceptionMessage));
					ThrowRefireExceptionIfNeeded(context, exceptionMessage);
					return;
				}

				try
				{
					jobLogger.AddLoggedParam(JobLoggedParams.Attempt, context.RefireCount);

					Log.Info($"{Name} started.");
					var handler = new JobExceptionHandler(jobLogger);
					try
					{
						// Checked before the job starts, so a token that is already cancelled
						// skips the work and goes to the cancellation branch.
						context.CancellationToken.ThrowIfCancellationRequested();
						if (ShouldBeExecuted)
							ExecuteInternal(context, handler);
						else
							Log.Info($"{Name} is disabled via JobSettings.");
					}
					catch (OperationCanceledException)
					{
						// Прогон прерван по лимиту времени выполнения.
						Log.Warn($"{Name} was cancelled by the execution time limit. Attempt = {context.RefireCount}/{RefireCount}.");
						// A cancelled run is recorded on the logger but counted as a successful
						// attempt, and it is never refired.
						handler.Fire(new OperationCanceledException());
						TryTrackAttempt(context.JobName, true);
						return;
					}
					catch (Exception ex)
					{
						// Once the RefireCount attempts are used up, the method returns normally
						// and the error remains only in the logs and statistics.
						Log.InfoFormat("{0} finished with error. Attempt = {1}/{2}. Exception: {3}", Name, context.RefireCount, RefireCount, ex);
						handler.Fire(ex);
						TryTrackAttempt(context.JobName, false);
						ThrowRefireExceptionIfNeeded(context, handler);
						return;
					}

					// Exceptions the job passed to the handler without throwing still make the
					// attempt a failure, and below they may trigger a refire.
					TryTrackAttempt(context.JobName, handler.LastException == null);

					Log.InfoFormat(
						"{0} finished successfully{1}.", Name, handler.LastException == null ? "" : " with caught exceptions inside"
					);

					//выбрасываем исключение для повторения джоба
					ThrowRefireExceptionIfNeeded(context, handler);
				}
				finally
				{
					// Runs even when a refire exception leaves the try, so the next attempt can
					// get the lock.
					ExitReadOrWriteLock();
				}
			});
		}

		protected virtual void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			// Blocks the run thread until the async work ends, so the lock and cancellation
			// handling in Execute also cover async jobs.
			ExecuteInternalAsync(context, exceptionHandler).GetAwaiter().GetResult();
		}

		/// <summary>
		/// For jobs whose work is asynchronous; a job overrides either this or ExecuteInternal.
		/// </summary>
		protected virtual Task ExecuteInternalAsync(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			throw new NotSupportedException($"{Name} implements neither ExecuteInternal nor ExecuteInternalAsync.");
		}

		private bool GetReadOrWriteLock()
		{
			if (Log.IsDebugEnabled)
				Log.DebugFormat("{0} is trying acquire {1}...", Name, LockType);

			stopWatch.Start();
			// The read lock is shared among non-exclusive jobs; the write lock waits for all
			// holders to leave and blocks new ones.
			var gotLock = IsExclusive ? LockSlim.TryEnterWriteLock(WaitLockTimeout) : LockSlim.TryEnterReadLock(WaitLockTimeout);

			if (Log.IsDebugEnabled && stopWatch.Elapsed > LogTimeSpan)
				Log.DebugFormat("{0} has been acquiring {1} for {2}.", Name, LockType, stopWatch.Elapsed);

			stopWatch.Restart();
			return gotLock;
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

		private void TryTrackAttempt(string jobName, bool isSuccess)
		{
			if (SuccessStatistics != null)
				SuccessStatistics.TrackAttempt(jobName ?? GetType().Name, isSuccess);
			else
				Log.Warn("JobStatistics instance is null.");
		}

		private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			if (exceptionHandler.LastException == null)
				return;

			if (context.RefireCount < RefireCount)
			{
				Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due exception:{Environment.NewLine}{exceptionHandler.LastException}");
				// Fully qualified because this namespace has its own JobExecutionException;
				// RefireImmediately makes Quartz rerun the job with a higher RefireCount.
				throw new Quartz.JobExecutionException { RefireImmediately = true };
			}
		}

		private void ThrowRefireExceptionIfNeeded(ISlimJobExecutionContext context, string reason)
		{
			// Unlike the overload above, this one refires whenever attempts remain, with no
			// handler exception needed.
			if (context.RefireCount < RefireCount)
			{
				Log.Warn($"Try to repeat job {Name} with attempt = {context.RefireCount}/{RefireCount} due reason: {reason}");
				throw new Quartz.JobExecutionException { RefireImmediately = true };
			}
		}
	}
}
