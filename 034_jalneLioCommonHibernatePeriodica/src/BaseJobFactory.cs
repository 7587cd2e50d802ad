/*
 * Creates Quartz job instances, counting them per job type and handing them shared dependencies.
 * NewJob lets PropertySettingJobFactory build the job, and FillBaseProperties gives any BaseJob
 * the session managers, success statistics and JobSettings held here. PrintStatistics then logs
 * and clears the counts at most once every ten minutes. JobSettings has a protected setter, so it
 * stays null unless a subclass sets it, and a null map lets every job run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quartz;
using Quartz.Simpl;
using Quartz.Spi;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
	public class BaseJobFactory : PropertySettingJobFactory
	{
		protected readonly ILog Log;
		private readonly ISuccessStatistics jobStatistics;
		private readonly JobExecutionStatistics statistics = new JobExecutionStatistics();
		private DateTime lastPrintStatisics = SystemTime.Now;
		private readonly TimeSpan printStatisticsPeriod = TimeSpan.FromMinutes(10); 

		protected BaseJobFactory(ISuccessStatistics jobStatistics, ISessionManager sessionManager, ISessionManager readOnlySessionManager)
		{
			this.jobStatistics = jobStatistics;
			Log = DaldeZaLogManager.GetLogger(typeof(BaseJobFactory));

			SessionManager = sessionManager;
			ReadOnlySessionManager = readOnlySessionManager;
		}

		public override IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
		{
			statistics.IncJobCallCount(bundle);
			var job = base.NewJob(bundle, scheduler);
			FillBaseProperties(job);

			PrintStatistics();

			return job;
		}

		private sealed class JobExecutionStatistics
		{
			private readonly ConcurrentDictionary<string, int> executions = new ConcurrentDictionary<string, int>();

			public void IncJobCallCount(TriggerFiredBundle bundle)
			{
				var key = bundle.JobDetail.JobType.Name;
				// The first call for a type stores 1 and later calls add 1; keys are the bare
				// class names, so same-named types in different namespaces share one count.
				executions.AddOrUpdate(key, newKey => 1, (existingKey, existingValue) => existingValue + 1);
			}

			public string GetStaticsAndClear()
			{
				var kvps = executions.ToArray();
				executions.Clear();

				var sb = new StringBuilder();
				foreach (var kvp in kvps.OrderByDescending(kvp => kvp.Value))
				{
					// Type name left-aligned in 45 characters, count right-aligned in 5, highest
					// counts first.
					sb.AppendFormat("{0, -45}{1, 5}{2}", kvp.Key, kvp.Value, Environment.NewLine);
				}
				return sb.ToString();
			}
		}

		private ISessionManager SessionManager { get; set; }

		private ISessionManager ReadOnlySessionManager { get; set; }

		public IDictionary<Type, SharedSettings<bool>> JobSettings { get; protected set; }

		public virtual int BatchProcessingSize { get; set; }

		public void FillBaseProperties(object job)
		{
			// Jobs not derived from BaseJob are returned unchanged.
			var baseJob = job as BaseJob;
			if (baseJob != null)
			{
				baseJob.SessionManager = SessionManager;
				baseJob.ReadOnlySessionManager = ReadOnlySessionManager;
				baseJob.SuccessStatistics = jobStatistics;
				baseJob.JobSettings = JobSettings;
			}
		}

		private void PrintStatistics()
		{
			var now = SystemTime.Now;
			var elapsed = now - lastPrintStatisics;
			// If the last print was 7 minutes ago nothing happens; at 10 minutes or more, the
			// counts since then are logged and cleared, and the clock is reset.
			if (elapsed < printStatisticsPeriod)
				return;

			var staticsAndClear = statistics.GetStaticsAndClear();
			Log.Debug($"Quartz job calls for {elapsed}{Environment.NewLine}{staticsAndClear}");
			lastPrintStatisics = now;
		}
	}

}
