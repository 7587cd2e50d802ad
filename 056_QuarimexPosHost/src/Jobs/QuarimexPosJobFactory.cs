/*
 * A Quartz job factory that creates each job through the base factory and then sets its
 * dependencies by testing its concrete type. The services given to the constructor are shared by
 * every job it creates. CleanupSentDataJob instead receives an expiration period read from
 * settings at creation time.
 */
using jalneLio.Common.Hibernate.PeriodicalTasks;

using midaRex.Pos.Synchronization.Jobs;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Base.Configuration.Statistics;
using jalneLio.Common.DBManagement;
using Quartz;
using Quartz.Spi;

namespace Quarimex.Pos.Host.Jobs
{
	internal class QuarimexPosJobFactory : BaseJobFactory
	{
		/// <summary>
		/// jobStatistics goes only to the base class; the other four arguments are stored for
		/// injection into jobs.
		/// </summary>
		public QuarimexPosJobFactory(
			IIndexDefragmentationWorker defragmentationWorker,
			ServerCommandsService serverCommandsService,
			UniformSynchronizeService synchronizeService,
			PosMonitoringService posMonitoringService,
			ISuccessStatistics jobStatistics) : base(jobStatistics)
		{
			this.defragmentationWorker = defragmentationWorker;
			this.serverCommandsService = serverCommandsService;
			this.synchronizeService = synchronizeService;
			this.posMonitoringService = posMonitoringService;
		}
		public override IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
		{
			// A job that matches none of the type checks below is returned as the base factory
			// built it, with nothing extra set.
			var job = base.NewJob(bundle, scheduler);
			var indexDefragmentationJob = job as IndexDefragmentationJob;
			if (indexDefragmentationJob != null)
			{
				indexDefragmentationJob.IndexDefragmentationWorker = defragmentationWorker;
			}
			var posGetServerCommandsJob = job as PosGetServerCommandsJob;
			if (posGetServerCommandsJob != null)
			{
				posGetServerCommandsJob.ServerCommandsService = serverCommandsService;
			}
			var posSynchronizeJob = job as PosSynchronizeJob;
			if (posSynchronizeJob != null)
			{
				posSynchronizeJob.SynchronizeService = synchronizeService;
			}
			var cleanupSentDataJob = job as CleanupSentDataJob;
			if (cleanupSentDataJob != null)
			{
				// Read again on every NewJob call rather than stored in the constructor, so each
				// run uses the current setting.
				cleanupSentDataJob.ExpirationPeriod = Domain.PosSettingsManager.SentDataExpirationPeriod;
			}
			var posMonitoringJob = job as PosMonitoringJob;
			if (posMonitoringJob != null)
			{
				posMonitoringJob.PosMonitoringService = posMonitoringService;
			}
			return job;
		}

		private readonly IIndexDefragmentationWorker defragmentationWorker;
		private readonly ServerCommandsService serverCommandsService;
		private readonly UniformSynchronizeService synchronizeService;
		private readonly PosMonitoringService posMonitoringService;
	}
}
