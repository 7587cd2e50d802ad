using System.Collections.Generic;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using Quartz.Spi;

namespace jalneLio.Base.Configuration.Quartz
{
	/// <summary>
	/// What a scheduler host builds its Quartz scheduler from: name, job store, job factory and job
	/// templates.
	/// </summary>
	public class SchedulerInfo
	{
		public SchedulerInfo(
			ISuccessStatistics successStatistics,
			string name,
			bool isPersisted,
			string connectionString,
			IJobFactory jobFactory,
			IList<JobTemplate> jobTemplates,
			string driverDelegateType = null)
		{
			SuccessStatistics = successStatistics;
			Name = name;
			IsPersisted = isPersisted;
			ConnectionString = connectionString;
			JobFactory = jobFactory;
			JobTemplates = jobTemplates;
			DriverDelegateType = driverDelegateType;
		}

		public ISuccessStatistics SuccessStatistics { get; }

		public string Name { get; }

		/// <summary>
		/// False keeps jobs in memory; true uses the ADO job store at ConnectionString.
		/// </summary>
		public bool IsPersisted { get; }

		public string ConnectionString { get; }

		public IJobFactory JobFactory { get; }

		public IList<JobTemplate> JobTemplates { get; }

		public string DriverDelegateType { get; }
	}
}
