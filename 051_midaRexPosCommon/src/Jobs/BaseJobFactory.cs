/*
 * Quartz job factory that counts how often each job type is created, fills the common properties
 * of BaseJob instances, and logs those counts at debug level once ten minutes or more have passed
 * since the last report. NewJob is the entry point: it records the call, lets the Quartz base
 * factory build the job, copies the shared session manager, success statistics and job settings
 * into it, then checks whether the reporting period has passed. Subclasses call this NewJob first
 * and then add job-specific dependencies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using midaRex.Pos.Synchronization.Jobs;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;
using Quartz;
using BaseJob = midaRex.Pos.Synchronization.Jobs.BaseJob;
using SystemTime = jalneLio.Common.SystemTime;

namespace midaRex.Pos.Common.Jobs
{
    public class BaseJobFactory : Quartz.Simpl.PropertySettingJobFactory
    {
        protected readonly ILog Log;
        private readonly ISuccessStatistics jobStatistics;
        private readonly JobExecutionStatistics statistics = new JobExecutionStatistics();

        /// <summary>
        /// Set at construction, so the first report comes no sooner than ten minutes after the
        /// factory is created.
        /// </summary>
        private DateTime lastPrintStatistics = SystemTime.Now;
        private readonly TimeSpan printStatisticsPeriod = TimeSpan.FromMinutes(10);

        protected BaseJobFactory(ISuccessStatistics jobStatistics, ISessionManager sessionManager, ISessionManager readOnlySessionManager)
        {
            this.jobStatistics = jobStatistics;
            Log = DaldeZaLogManager.GetLogger(typeof(BaseJobFactory));
            SessionManager = sessionManager;
            ReadOnlySessionManager = readOnlySessionManager;
        }

        private ISessionManager SessionManager { get; set; }
        private ISessionManager ReadOnlySessionManager { get; set; }
        public virtual int BatchProcessingSize { get; set; }

        /// <summary>
        /// The same dictionary reference is handed to every BaseJob; only derived classes can
        /// assign it, and it stays null until they do.
        /// </summary>
        public IDictionary<Type, SharedSettings<bool>> JobSettings { get; protected set; }

        public override IJob NewJob(Quartz.Spi.TriggerFiredBundle bundle, IScheduler scheduler)
        {
            statistics.IncJobCallCount(bundle);

            var job = base.NewJob(bundle, scheduler);
            FillBaseProperties(job);

            PrintStatistics();

            return job;
        }

        public void FillBaseProperties(object job)
        {
            // Objects that are not a BaseJob are left untouched.
            if (job is BaseJob bj)
            {
                bj.SessionManager = SessionManager;
                bj.SuccessStatistics = jobStatistics;
                bj.JobSettings = JobSettings;
            }
        }

        private void PrintStatistics()
        {
            var currentTime = SystemTime.Now;
            var timeFromLastPrint = currentTime - lastPrintStatistics;
            // Within the period nothing is logged and counts keep accumulating; after it, counts
            // are taken and reset, so each report covers only the calls since the previous one.
            if (timeFromLastPrint < printStatisticsPeriod) return;

            var statistisText = statistics.GetStaticsAndClear();
            Log.Debug("Quartz job calls for " + timeFromLastPrint + Environment.NewLine + statistisText);

            lastPrintStatistics = currentTime;
        }

        private sealed class JobExecutionStatistics
        {
            private readonly ConcurrentDictionary<string, int> executions = new ConcurrentDictionary<string, int>();

            public void IncJobCallCount(Quartz.Spi.TriggerFiredBundle bundle)
            {
                var job = bundle.JobDetail.JobType.Name;
                // Keyed by the short class name, so two job types with the same name in different
                // namespaces share one counter.
                executions.AddOrUpdate(job, _ => 1, (_, existingValue) => existingValue + 1);
            }

            public string GetStaticsAndClear()
            {
                var data = executions.ToArray();
                executions.Clear();

                var result = new StringBuilder();
                foreach (var m in data.OrderByDescending(kvp => kvp.Value))
                    result.AppendFormat("{0, -45}{1, 5}{2}", m.Key, m.Value, Environment.NewLine);

                return result.ToString();
            }
        }
    }
}
