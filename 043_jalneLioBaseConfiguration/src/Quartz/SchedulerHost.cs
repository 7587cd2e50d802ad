/*
 * Builds a Quartz scheduler from a SchedulerInfo, registers its job templates and an optional job
 * listener, then starts it. Start runs Init (duplicate-name check, factory settings, job factory),
 * then Configure with one clear-and-retry on failure, then attaches the listener before starting.
 * The listener pair is kept in a field so ClearAndRestart, also run by OnTimeChanged, can clear
 * the store, rebuild jobs from the same templates and pass the listener again. Stop logs per-job
 * trigger states and statistics unless forced, then shuts down.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Quartz;
using Quartz.Core;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;

namespace jalneLio.Base.Configuration.Quartz
{
	/// <summary>
	/// Управляет настроенным экземпляром <see cref="IScheduler"/> Quartz.
	/// </summary>
	public sealed class SchedulerHost : ISchedulerHost, ITimeChanged
	{
		private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(SchedulerHost));

		private readonly SchedulerInfo schedulerInfo;

		private IScheduler schedulerInternal;

		/// <summary>
		/// Null when Start got no function or the function returned null; TryAppendJobListener then
		/// does nothing.
		/// </summary>
		private (IJobListener, string)? jobListeners;

		public IScheduler Scheduler
		{
			// Reading Scheduler before Init throws, so code that may run before Start checks
			// IsInitialized or uses the backing field.
			get => schedulerInternal ?? throw new InvalidOperationException("Scheduler is null.");
			private set => schedulerInternal = value;
		}

		public bool IsInitialized => schedulerInternal != null;

		public SchedulerHost(SchedulerInfo schedulerInfo)
		{
			this.schedulerInfo = schedulerInfo;
		}

		internal void Init()
		{
			// Throws before any scheduler is created, so IsInitialized stays false when template
			// names repeat.
			CheckJobTemplates(log, schedulerInfo.JobTemplates);
			log.InfoFormat("JobTemplatesAmount = {0}", schedulerInfo.JobTemplates.Count());

			var schedulerFactory = new StdSchedulerFactory(GetSchedulerSettings(schedulerInfo));
			Scheduler = schedulerFactory.GetScheduler().Result;
			Scheduler.JobFactory = schedulerInfo.JobFactory;
		}

		/// <summary>
		/// Запускает настроенный экземпляр <see cref="IScheduler"/> Quartz.
		/// </summary>
		/// <param name="getListener">Функция возвращающая листенер.</param>
		public void Start(Func<(IJobListener, string)> getListener = null)
		{
			Init();

			ConfigureWithClearIfNeeded();

			// Kept in a field so ClearAndRestart can pass the same listener again after
			// reconfiguring.
			jobListeners = getListener?.Invoke();
			TryAppendJobListener(jobListeners);

			Scheduler.Start();
		}

		/// <summary>
		/// Останавливает <see cref="IScheduler"/> Quartz.
		/// </summary>
		public void Stop(bool forceShutdown)
		{
			if (!forceShutdown)
			{
				LogCurrentState();
			}

			// The null check keeps Stop harmless before Start; a forced stop doesn't wait for
			// running jobs to complete.
			schedulerInternal?.Shutdown(waitForJobsToComplete: !forceShutdown).Wait();
		}

		/// <summary>
		/// Частично перенастраивает Quartz.
		/// </summary>
		public void ClearAndRestart()
		{
			if (!IsInitialized)
			{
				log.Warn("Scheduler is null.");
				return;
			}

			LogCurrentState();

			log.InfoFormat("Trying clear scheduler ...");
			// Clear empties the job store, so Configure must rebuild every job from the templates.
			Scheduler.Clear().Wait();
			log.Info("Scheduler is cleared.");

			Configure();
			TryAppendJobListener(jobListeners);
			log.Info("Scheduler is reсonfigured.");
		}

		private void LogCurrentState()
		{
			if (!IsInitialized)
			{
				log.Warn("Scheduler is null.");
				return;
			}

			var jobKeys = Scheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup())
				.Result
				.OrderBy(k => k.Name);

			// Statistics are keyed by job name; GetValueOrDefault yields the default for jobs
			// without an entry for today.
			var successStatisticsDict = schedulerInfo.SuccessStatistics.GetByDate(jalneLio.Common.SystemTime.Now);

			foreach (var jobKey in jobKeys)
			{
				var triggers = Scheduler.GetTriggersOfJob(jobKey).Result;
				// One state per trigger, joined by ';', e.g. two triggers in Normal and Paused log
				// as "Normal;Paused".
				var triggerStates = string.Join(";", triggers.Select(t => Scheduler.GetTriggerState(t.Key).Result));
				var jobInfo = successStatisticsDict.GetValueOrDefault(jobKey.Name);

				log.InfoFormat("JobName = {0}, TriggerState = {1}, JobInfo = {2}",
					jobKey.Name, triggerStates, jobInfo);
			}
		}

		private void ConfigureWithClearIfNeeded()
		{
			try
			{
				Configure();
			}
			catch (Exception ex)
			{
				log.ErrorFormat(ex, "Error happened when scheduler was configuring. Trying to clean scheduler and config again...");

				// The retry isn't wrapped, so a second failure propagates out of Start and the
				// scheduler is never started.
				Scheduler.Clear().Wait();
				Configure();
			}
		}

		private void TryAppendJobListener((IJobListener, string)? jobData)
		{
			if (!jobData.HasValue)
			{
				return;
			}

			var (jobListener, jobName) = jobData.Value;

			try
			{
				// The listener only fires for jobs whose name equals jobName, in any group.
				Scheduler.ListenerManager.AddJobListener(jobListener, NameMatcher<JobKey>.NameEquals(jobName));
			}
			catch (Exception ex)
			{
				// The error is logged and swallowed, so Start still starts the scheduler.
				log.Error("Failed to append job listener to '" + jobName + "'", ex);
			}
		}

		/// <summary>
		/// Конфигурирует Quartz.
		/// </summary>
		internal void Configure()
		{
			log.Info("Trying configure scheduler.");

			SchedulerHelper.ClearOldJobAndTriggers(Scheduler, schedulerInfo.JobTemplates);

			foreach (var template in schedulerInfo.JobTemplates)
			{
				// Each template is scheduled in list order, waiting for each to finish before the
				// next.
				SchedulerHelper.ScheduleJobByTemplate(Scheduler, template).Wait();
			}
		}

		private static void CheckJobTemplates(ILog log, IList<JobTemplate> jobTemplates)
		{
			if (jobTemplates == null)
			{
				throw new ArgumentNullException("jobTemplates");
			}

			// Templates are grouped by JobName; names A, B, A give one group A with count 2, which
			// is logged before Init fails.
			var jobTemplatesWithDuplicatedJobs = jobTemplates
				.GroupBy(t => t.JobName)
				.Where(group => group.Count() > 1)
				.ToList();

			if (jobTemplatesWithDuplicatedJobs.Any())
			{
				foreach (var jobTemplatesGroup in jobTemplatesWithDuplicatedJobs)
				{
					log.ErrorFormat("Duplicate of jobTemplate with Name = {0} is found.", jobTemplatesGroup.Key);
				}

				throw new Exception("Scheduler's configuring failed due duplicates.");
			}
		}

		/// <summary>
		/// Возвращает словарь настроек для <see cref="IScheduler"/>.
		/// </summary>
		/// <param name="schedulerInfo">Данные для конфигурации <see cref="IScheduler"/>.</param>
		private static NameValueCollection GetSchedulerSettings(SchedulerInfo schedulerInfo)
		{
			var settings = new NameValueCollection();
			settings["quartz.threadPool.type"] = "Quartz.Simpl.SimpleThreadPool, Quartz";
			// A fixed pool of five worker threads runs jobs.
			settings["quartz.threadPool.threadCount"] = "5";
			settings["quartz.threadPool.threadPriority"] = "Normal";
			settings["quartz.scheduler.instanceName"] = schedulerInfo.Name;
			settings["quartz.scheduler.interruptJobsOnShutdown"] = "true";
			settings["quartz.scheduler.makeSchedulerThreadDaemon"] = "true";
			// In milliseconds: a trigger more than one minute late is treated as misfired.
			settings["quartz.jobStore.misfireThreshold"] = "60000";

			// The in-memory store loses all jobs when the process ends.
			if (!schedulerInfo.IsPersisted)
			{
				settings["quartz.jobStore.type"] = "Quartz.Simpl.RAMJobStore, Quartz";
			}
			else
			{
				settings["quartz.jobStore.type"] = "Quartz.Impl.AdoJobStore.JobStoreTX, Quartz";
				settings["quartz.jobStore.driverDelegateType"] = schedulerInfo.DriverDelegateType;

				settings["quartz.jobStore.useProperties"] = "true";
				settings["quartz.jobStore.tablePrefix"] = "QRTZ_";
				settings["quartz.jobStore.clustered"] = "true";
				settings["quartz.scheduler.instanceId"] = "AUTO";
				settings["quartz.scheduler.dbFailureRetryInterval"] = "60000";

				settings["quartz.jobStore.dataSource"] = "default";
				settings["quartz.dataSource.default.provider"] = "SqlServer";
				settings["quartz.dataSource.default.connectionString"] = schedulerInfo.ConnectionString;
				settings["quartz.serializer.type"] = "binary";
			}

			return settings;
		}

		public void OnTimeChanged()
		{
			// A system time change runs the full clear-and-reconfigure path.
			ClearAndRestart();
		}
	}
}
