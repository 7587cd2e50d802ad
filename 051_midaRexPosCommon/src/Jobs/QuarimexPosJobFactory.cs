/*
 * Extends the base job factory with dependencies for the POS-specific jobs. After the base NewJob
 * has counted the call and set the common BaseJob properties, the job's runtime type picks at most
 * one branch, which injects services, execution time limits, the sync schedule and busy checks, or
 * settings read from PosSettingsManager. Services are the single instances given to the
 * constructor, so every job of a type shares them. Job types with no branch come back with only
 * the base properties.
 */
using System;
using Quarimex.Pos.Domain;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization;
using midaRex.Pos.Synchronization.Jobs;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;
using Quartz;

namespace midaRex.Pos.Common.Jobs
{
    public class QuarimexPosJobFactory : BaseJobFactory
    {
        /// <summary>
        /// Execution limits passed to the jobs: two hours for synchronization, twenty minutes for
        /// fetching server commands.
        /// </summary>
        private static readonly TimeSpan SynchronizationExecutionLimit = TimeSpan.FromHours(2);
        private static readonly TimeSpan ServerCommandsExecutionLimit = TimeSpan.FromMinutes(20);
        private readonly IIndexDefragmentationWorker defragmentationWorker;
        private readonly ServerCommandsService serverCommandsService;
        private readonly UniformSynchronizeService synchronizeService;
        private readonly PosMonitoringService posMonitoringService;
        private readonly PosSettingsManager posSettingsManager;
        private readonly IOrderRequestStorageService orderRequestStorageService;
        private readonly IQuarimexPosService quarimexPosService;
        private readonly ISyncScheduleProvider syncScheduleProvider;

        public QuarimexPosJobFactory(IIndexDefragmentationWorker defragmentationWorker,
            ServerCommandsService serverCommandsService,
            UniformSynchronizeService synchronizeService,
            PosMonitoringService posMonitoringService,
            ISuccessStatistics jobStatistics,
            ISessionManager sessionManager, 
            ISessionManager readOnlySessionManager,
            PosSettingsManager posSettingsManager,
            IOrderRequestStorageService orderRequestStorageService,
            IQuarimexPosService quarimexPosService,
            ISyncScheduleProvider syncScheduleProvider) : base(jobStatistics, sessionManager, readOnlySessionManager)
        {
            this.defragmentationWorker = defragmentationWorker;
            this.serverCommandsService = serverCommandsService;
            this.synchronizeService = synchronizeService;
            this.posMonitoringService = posMonitoringService;
            this.posSettingsManager = posSettingsManager;
            this.orderRequestStorageService = orderRequestStorageService;
            this.quarimexPosService = quarimexPosService;
            this.syncScheduleProvider = syncScheduleProvider;
        }

        public override IJob NewJob(Quartz.Spi.TriggerFiredBundle bundle, IScheduler scheduler)
        {
            // The base call comes first, so the common properties are already set before the
            // type-specific ones below.
            var job = base.NewJob(bundle, scheduler);

            if (job is IndexDefragmentationJob indexDefragmentationJob)
            {
                indexDefragmentationJob.IndexDefragmentationWorker = defragmentationWorker;
            }
            else if (job is PosGetServerCommandsJob serverCommandsJob)
            {
                serverCommandsJob.ServerCommandsService = serverCommandsService;
                serverCommandsJob.MaxExecutionTime = ServerCommandsExecutionLimit;
                serverCommandsJob.SyncSchedule = syncScheduleProvider;
                // A delegate rather than a value, so the job reads the service's busy flag when it
                // calls it, not when the job is created.
                serverCommandsJob.IsBusy = () =>
                {
                    return serverCommandsService.IsBusy;
                };
            }
            else if (job is PosSynchronizeJob posSynchronizeJob)
            {
                posSynchronizeJob.SynchronizeService = synchronizeService;
                posSynchronizeJob.MaxExecutionTime = SynchronizationExecutionLimit;
                posSynchronizeJob.SyncSchedule = syncScheduleProvider;
                // Reads a static flag on AbstractSynchronizeService, not a property of the
                // injected service instance.
                posSynchronizeJob.IsBusy = () => { return AbstractSynchronizeService.IsBusy; };
            }
            else if (job is CleanupSentDataJob cleanupJob)
            {
                // Copied from the settings manager each time the job is created, not once in the
                // constructor.
                cleanupJob.ExpirationPeriod = posSettingsManager.SentDataExpirationPeriod;
                cleanupJob.UseOneWaySync = posSettingsManager.UseOnewaySync;
            }
            else if (job is PosMonitoringJob monitoringJob)
            {
                monitoringJob.PosMonitoringService = posMonitoringService;
            }
            else if (job is RetryCloseRequestJob retryCloseRequestJob)
            {
                // These are the storage and POS services that RetryCloseRequestJob uses to fetch,
                // close and remove stored close requests.
                retryCloseRequestJob.OrderRequestStorageService = orderRequestStorageService;
                retryCloseRequestJob.QuarimexPosService = quarimexPosService;
            }

            return job;
        }
    }
}
