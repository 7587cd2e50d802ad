/*
 * Quartz job factory that creates jobs through PropertySettingJobFactory, hands shared services to
 * BaseJob instances and counts job creations by job type name. When ten minutes or more have
 * passed, the next NewJob call logs the counts at debug level, highest first, and clears them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalneLio.Base.Configuration.Statistics;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using Quartz;
using Quartz.Simpl;
using Quartz.Spi;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
	public class BaseJobFactory : PropertySettingJobFactory
	{
		private sealed class JobExecutionStatistics
		{
			private readonly ConcurrentDictionary<string, int> executions = new ConcurrentDictionary<string, int>();

			public void IncJobCallCount(TriggerFiredBundle bundle)
			{
				string name = bundle.JobDetail.JobType.Name;
				// A new name starts at 1 and an existing one is incremented. ConcurrentDictionary
				// makes each update atomic when triggers fire on several threads.
				executions.AddOrUpdate(name, newKey => 1, (existingKey, existingValue) => existingValue + 1);
			}

			public string GetStaticsAndClear()
			{
				KeyValuePair<string, int>[] snapshot = executions.ToArray();
				executions.Clear();
				StringBuilder stringBuilder = new StringBuilder();
				foreach (KeyValuePair<string, int> keyValuePair in snapshot.OrderByDescending(kvp => kvp.Value))
				{
					// Each row pads the name left-aligned to 45 characters and the count
					// right-aligned to 5.
					stringBuilder.AppendFormat("{0, -45}{1, 5}{2}", keyValuePair.Key, keyValuePair.Value, Environment.NewLine);
				}
				return stringBuilder.ToString();
			}
		}

		protected readonly ILog Log;

		private readonly ISuccessStatistics jobStatistics;

		private readonly JobExecutionStatistics statistics = new JobExecutionStatistics();

		/// <summary>
		/// Starts at construction, so the first print comes at least ten minutes after the factory
		/// is created.
		/// </summary>
		private DateTime lastPrintStatisics = SystemTime.Now;

		private readonly TimeSpan printStatisticsPeriod = TimeSpan.FromMinutes(10.0);

		private ISessionManager SessionManager { get; set; }

		private ISessionManager ReadOnlySessionManager { get; set; }

		/// <summary>
		/// Set by subclasses. The same dictionary instance is handed to each BaseJob.
		/// </summary>
		public IDictionary<Type, SharedSettings<bool>> JobSettings { get; protected set; }

		public virtual int BatchProcessingSize { get; set; }

		protected BaseJobFactory(ISuccessStatistics jobStatistics, ISessionManager sessionManager, ISessionManager readOnlySessionManager)
		{
			this.jobStatistics = jobStatistics;
			Log = DaldeZaLogManager.GetLogger(typeof(BaseJobFactory));
			SessionManager = sessionManager;
			ReadOnlySessionManager = readOnlySessionManager;
		}

		public override IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
		{
			// The call is counted before creation, so a failing base.NewJob is still counted.
			statistics.IncJobCallCount(bundle);
			IJob result = base.NewJob(bundle, scheduler);
			FillBaseProperties(result);
			PrintStatistics();
			return result;
		}

		public void FillBaseProperties(object job)
		{
			// Jobs that are not BaseJob are returned unchanged.
			if (job is BaseJob baseJob)
			{
				baseJob.SessionManager = SessionManager;
				baseJob.ReadOnlySessionManager = ReadOnlySessionManager;
				baseJob.SuccessStatistics = jobStatistics;
				baseJob.JobSettings = JobSettings;
			}
		}

		/// <summary>
		/// Runs only inside NewJob, so nothing is logged while no jobs fire, however long that
		/// lasts.
		/// </summary>
		private void PrintStatistics()
		{
			DateTime now = SystemTime.Now;
			TimeSpan elapsed = now - lastPrintStatisics;
			if (elapsed >= printStatisticsPeriod)
			{
				string staticsAndClear = statistics.GetStaticsAndClear();
				Log.Debug("Quartz job calls for " + elapsed + Environment.NewLine + staticsAndClear);
				lastPrintStatisics = now;
			}
		}
	}
}
