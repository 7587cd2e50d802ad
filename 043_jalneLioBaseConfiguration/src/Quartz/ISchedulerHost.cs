using System;
using Quartz;

namespace jalneLio.Base.Configuration.Quartz
{
	/// <summary>
	/// Starts and stops a configured Quartz scheduler.
	/// </summary>
	public interface ISchedulerHost
	{
		void Start(Func<(IJobListener listener, string jobName)> getListener = null);

		void Stop(bool forceShutdown);
	}
}
