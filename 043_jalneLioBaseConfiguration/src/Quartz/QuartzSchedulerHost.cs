/*
 * Hosts one Quartz scheduler built from a SchedulerInfo. Start validates the templates, builds the
 * scheduler from generated settings, schedules every template through SchedulerHelper, attaches an
 * optional job listener and then starts firing. The listener choice is kept in a field so that
 * ClearAndRestart, which OnTimeChanged calls, can wipe the store, schedule the templates again and
 * attach the same listener. Before Init has run, the Scheduler property throws, while
 * ClearAndRestart and state logging only log a warning and return.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;

using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;

namespace jalneLio.Base.Configuration.Quartz
{
    public sealed class QuartzSchedulerHost : ISchedulerHost, ITimeChanged
    {
        private readonly SchedulerInfo schedulerInfo;
        private IScheduler schedulerInternal;
        /// <summary>
        /// Listener and the job name it is matched to, remembered from Start so ClearAndRestart can
        /// attach it again. It stays null when Start got no factory.
        /// </summary>
        private (IJobListener Listener, string JobName)? jobListeners;

        // right now there is no easy way to wrap it up in a DI way (like Quartz.NET Resource providers)
        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(QuartzSchedulerHost), "Jobs");

        /// <summary>
        /// Throws instead of returning null, so code that runs before Init fails with a clear
        /// message. Check IsInitialized first when that can happen.
        /// </summary>
        public IScheduler Scheduler
        {
            get => schedulerInternal ?? throw new InvalidOperationException("Scheduler is null.");
            private set => schedulerInternal = value;
        }

        public bool IsInitialized => schedulerInternal != null;

        public QuartzSchedulerHost(SchedulerInfo schedulerInfo)
        {
            this.schedulerInfo = schedulerInfo;
        }

        /// <summary>
        /// Templates are validated before any scheduler exists, so duplicate names abort without
        /// touching the job store. The job factory is assigned before Start, so jobs that fire are
        /// built by it.
        /// </summary>
        internal void Init()
        {
            CheckJobTemplates(log, schedulerInfo.JobTemplates);

            log.InfoFormat("JobTemplatesAmount = {0}", schedulerInfo.JobTemplates.Count());

            NameValueCollection schedulerSettings = GetSchedulerSettings(schedulerInfo);

            var schedulerFactory = new StdSchedulerFactory(schedulerSettings);

            // GetScheduler is asynchronous, and RunSync blocks on it because Init is synchronous.
            Scheduler = AsyncHelper.RunSync(() => schedulerFactory.GetScheduler());

            Scheduler.JobFactory = schedulerInfo.JobFactory;
        }

        /// <summary>
        /// Each optional step has a fixed place in the order: configure first, then attach the
        /// listener, then start, so no job fires before its trigger and listener are in place.
        /// </summary>
        public void Start(Func<(IJobListener listener, string jobName)> getListener = null)
        {
            Init();

            ConfigureWithClearIfNeeded();

            // Stored before it is attached so later restarts reuse the same listener. A null
            // getListener leaves no listener for either path.
            jobListeners = getListener?.Invoke();
            TryAppendJobListener(jobListeners);

            Scheduler.Start();
        }


        /// <summary>
        /// A graceful stop logs the job states and passes true to Shutdown, which waits for running
        /// jobs to finish. A forced stop passes false and does not wait. It does nothing when no
        /// scheduler was created.
        /// </summary>
        public void Stop(bool forceShutdown)
        {
            if (!forceShutdown)
            {
                // can be useful in case of switching from debug
                LogCurrentState();
            }

            schedulerInternal?.Shutdown(!forceShutdown).Wait();
        }

        /// <summary>
        /// Clear removes every job and trigger in every group, so each ScheduleJobByTemplate call
        /// that follows finds nothing stored and builds a fresh trigger. The scheduler itself keeps
        /// running throughout.
        /// </summary>
        public void ClearAndRestart()
        {
            if (!IsInitialized)
            {
                log.Warn($"{nameof(Scheduler)} is null.");
                return;
            }

            // Logged before clearing because Clear discards the trigger states.
            LogCurrentState();

            log.Info("Trying clear scheduler ...");
            Scheduler.Clear().Wait();
            log.Info("Scheduler is cleared.");

            Configure();

            TryAppendJobListener(jobListeners);

            log.Info("Scheduler is reconfigured.");
        }

        /// <summary>
        /// For each job, sorted by name, logs the states of its triggers joined with ';' and
        /// today's success statistic for that job name. GetValueOrDefault supplies the default when
        /// the name has no entry. Every scheduler call blocks through Result.
        /// </summary>
        private void LogCurrentState()
        {
            if (!IsInitialized)
            {
                log.Warn($"{nameof(Scheduler)} is null.");
                return;
            }

            var jobKeys = Scheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup()).Result.OrderBy(k => k.Name);

            var successStatistics = schedulerInfo.SuccessStatistics.GetByDate(jalneLio.Common.SystemTime.Now);

            foreach (var jobKey in jobKeys)
            {
                var triggers = Scheduler.GetTriggersOfJob(jobKey).Result;

                var triggerStates = string.Join(
                    ";",
                    triggers.Select(t => Scheduler.GetTriggerState(t.Key).Result));

                var successJobByKey = successStatistics.GetValueOrDefault(jobKey.Name);

                log.InfoFormat("JobName = {0}, TriggerState = {1}, JobInfo = {2}", jobKey.Name, triggerStates, successJobByKey);
            }
        }

        /// <summary>
        /// If the first attempt throws, for example when a stored trigger cannot be cast to the
        /// kind its template expects, the whole store is cleared and configuring runs once more. A
        /// failure on the second attempt propagates out of Start.
        /// </summary>
        private void ConfigureWithClearIfNeeded()
        {
            try
            {
                Configure();
            }
            catch (Exception e)
            {
                log.ErrorFormat(
                    e,
                    "Error happened when scheduler was configuring. Trying to clean scheduler and config again...");
                Scheduler.Clear().Wait();
                Configure();
            }
        }

        /// <summary>
        /// Adding the listener can fail without stopping startup: the exception is logged and
        /// swallowed. The listener is matched by job name only, so it applies to a job of that name
        /// in any group.
        /// </summary>
        private void TryAppendJobListener((IJobListener, string)? jobData)
        {
            if (!jobData.HasValue)
            {
                return;
            }

            var (jobListener, jobName) = jobData.Value;

            try
            {
                Scheduler.ListenerManager.AddJobListener(jobListener, NameMatcher<JobKey>.NameEquals(jobName));
            }
            catch (Exception e)
            {
                log.Error($"Failed to append job listener to '{jobName}'", e);
            }
        }


        /// <summary>
        /// Removes template-group jobs and triggers that no template names, then creates or updates
        /// each template in turn, blocking on each.
        /// </summary>
        internal void Configure()
        {
            log.Info("Trying configure scheduler.");

            SchedulerHelper.ClearOldJobAndTriggers(Scheduler, schedulerInfo.JobTemplates);
            foreach (var jobTemplate in schedulerInfo.JobTemplates)
            {
                SchedulerHelper.ScheduleJobByTemplate(Scheduler, jobTemplate).Wait();
            }
        }

        /// <summary>
        /// JobName is the template name plus Job, and the group is not part of the comparison. So a
        /// cron template and an interval template with the same name are rejected even though their
        /// Quartz keys would differ. Every duplicate is logged before one exception is thrown.
        /// </summary>
        private static void CheckJobTemplates(ILog log, IList<JobTemplate> jobTemplates)
        {
            if (jobTemplates == null)
            {
                throw new ArgumentNullException(nameof(jobTemplates));
            }

            var duplicateGroups = jobTemplates
                .GroupBy(t => t.JobName)
                .Where(group => group.Count() > 1)
                .ToList();

            // if db is not accessible - quartz will "hang" (or do something like retry)
            // and in some cases it will be executed more than once
            // example of error message: The transaction associated with the current connection has completed but has not been disposed.
            //                           The transaction must be disposed before the connection can be used to execute SQL statements.
            if (duplicateGroups.Any())
            {
                foreach (var group in duplicateGroups)
                {
                    log.ErrorFormat("Duplicate of jobTemplate with Name = {0} is found.", group.Key);
                }
                throw new Exception("Scheduler's configuring failed due duplicates.");
            }
        }

        /// <summary>
        /// Every scheduler gets a five-thread pool, interrupts jobs on shutdown and uses a
        /// 60-second misfire threshold. An unpersisted scheduler keeps jobs in memory, so they are
        /// gone when the process ends. A persisted one uses a clustered ADO store on SQL Server
        /// with the supplied driver delegate and connection string.
        /// </summary>
        private static NameValueCollection GetSchedulerSettings(SchedulerInfo schedulerInfo)
        {
            var schedulerSettings = new NameValueCollection();

            schedulerSettings["quartz.threadPool.type"] = "Quartz.Simpl.SimpleThreadPool, Quartz";
            schedulerSettings["quartz.threadPool.threadCount"] = "5";

            schedulerSettings["quartz.scheduler.instanceName"] = schedulerInfo.Name;
            schedulerSettings["quartz.scheduler.interruptJobsOnShutdown"] = "true";
            schedulerSettings["quartz.scheduler.makeSchedulerThreadDaemon"] = "true"; // make sure that Application ends without delay
            // In milliseconds: a trigger more than 60 seconds late counts as misfired and follows
            // its misfire instruction.
            schedulerSettings["quartz.jobStore.misfireThreshold"] = "60000";

            if (!schedulerInfo.IsPersisted)
            {
                schedulerSettings["quartz.jobStore.type"] = "Quartz.Simpl.RAMJobStore, Quartz";
            }
            else
            {
                schedulerSettings["quartz.jobStore.type"] = "Quartz.Impl.AdoJobStore.JobStoreTX, Quartz";
                schedulerSettings["quartz.jobStore.driverDelegateType"] = schedulerInfo.DriverDelegateType;

                schedulerSettings["quartz.jobStore.useProperties"] = "true";
                schedulerSettings["quartz.jobStore.tablePrefix"] = "QRTZ_";
                // With AUTO instance ids, several processes can share the same QRTZ_ tables as one
                // cluster.
                schedulerSettings["quartz.jobStore.clustered"] = "true";
                schedulerSettings["quartz.scheduler.instanceId"] = "AUTO";
                // After a database failure, the store waits 60000 ms before it retries.
                schedulerSettings["quartz.scheduler.dbFailureRetryInterval"] = "60000";

                schedulerSettings["quartz.jobStore.dataSource"] = "default";
                schedulerSettings["quartz.dataSource.default.provider"] = "SqlServer";
                schedulerSettings["quartz.dataSource.default.connectionString"] = schedulerInfo.ConnectionString;
                schedulerSettings["quartz.serializer.type"] = "binary";
            }
            return schedulerSettings;
        }

        #region Implementation of ITimeChanged

        /// <summary>
        /// The whole schedule is rebuilt when the clock changes, so each trigger computes its fire
        /// times afresh.
        /// </summary>
        public void OnTimeChanged()
        {
            ClearAndRestart();
        }

        #endregion
    }
}
