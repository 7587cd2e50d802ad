/*
 * Defines the task that fully recalculates counters for a company. Its parameters hold a
 * concurrency limit, loyalty and archive flags, and an optional set of counter periods and
 * metrics. Giving periods switches the parameters into separate calculation; without periods,
 * metrics are dropped. The public task constructor uses an admin session, priority 8 and
 * critical-error notification. Validate requires a positive concurrency limit, only administrators
 * or operators may run the task, and the parameters report version V2.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using static jalneLio.Domain.DAL.Repositories;
using jalneLio.Service.Contracts.Data.ScheduledTask;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class FullRecalculateCountersTask : ScheduledTask<FullRecalculateCountersTaskParameters, ScheduledRecalculateCountersResult>
    {
        protected FullRecalculateCountersTask(): base()
        {
        }

        /// <summary>
        /// Builds the parameters from periods only and passes no metrics, so tasks created here
        /// always have null Metrics.
        /// </summary>
        public FullRecalculateCountersTask(
            string user,
            OrganizationOrNetwork organizationOrNetwork,
            int concurrencyLimit,
            bool includeLoyaltyCounters,
            bool ignoreArchiveCounters,
            int batchSize = FullRecalculateCountersTaskParameters.DefaultBatchSize,
            int? waitLockTimeout = null,
            CounterPeriod[] counterPeriods = null
        ) : base(user,
                Common.Enums.SessionType.Admin,
                new FullRecalculateCountersTaskParameters(concurrencyLimit, includeLoyaltyCounters, ignoreArchiveCounters, counterPeriods),
                organizationOrNetwork.Name,
                organizationOrNetwork.CompanyId,
                organizationOrNetwork.Id,
                priority: 8,
                batchSize: batchSize,
                maxFails: 30,
                delayAfterFail: 300000,
                waitLockTimeout: waitLockTimeout,
                notification: ScheduledTaskNotification.CriticalErrors)
        { }

        public override ScheduledTaskType TaskType => ScheduledTaskType.FullRecalculateCounters;
    }

    [DataContract]
    public class FullRecalculateCountersTaskParameters : ScheduledTaskParameters
    {
        public const int DefaultBatchSize = 500;
        public const ScheduledTaskPriority DefaultPriority = ScheduledTaskPriority.High;

        [DataMember(Name = "concurrencyLimit")]
        public int ConcurrencyLimit
        {
            get;
            set;
        }

        [DataMember(Name = "includeLoyaltyCounters")]
        public bool IncludeLoyaltyCounters
        {
            get;
            set;
        }

        [DataMember(Name = "ignoreArchiveCounters")]
        public bool IgnoreArchiveCounters
        {
            get;
            set;
        }

        [DataMember(Name = "periods", IsRequired = false)]
        public CounterPeriod[] Periods
        {
            get;
            set;
        }

        [DataMember(Name = "metrics", IsRequired = false)]
        public CounterMetric[] Metrics
        {
            get;
            set;
        }

        /// <summary>
        /// True whenever periods were supplied. The constructor throws on an empty array, so an
        /// empty one never makes this true through it.
        /// </summary>
        public bool IsSeparateCountersCalculation => Periods is object;

        public FullRecalculateCountersTaskParameters(
            int concurrencyLimit, 
            bool includeLoyaltyCounters, 
            bool ignoreArchiveCounters,
            CounterPeriod[] periods = null,
            CounterMetric[] metrics = null) : base()
        {
            // Periods and metrics are stored only together. For example, periods null with metrics
            // [X] leaves both null. Periods given with metrics null stores the periods and leaves
            // Metrics null.
            if (periods is object)
            {
                if (periods.Length == 0)
                {
                    throw new ArgumentException("Counter periods are empty.");
                }

                // AllTime is refused even when it is mixed with other periods.
                if (periods.Contains(CounterPeriod.AllTime))
                {
                    throw new ArgumentOutOfRangeException(nameof(periods), periods, "Counter periods can't contain AllTime value.");
                }

                if (metrics is object && metrics.Length == 0)
                {
                    throw new ArgumentException("Counter metrics are empty.");
                }

                Periods = periods;
                Metrics = metrics;
            }
            // These three are assigned whichever branch ran above. The constructor does not call
            // Validate, so a limit of 0 is kept until Validate runs.
            ConcurrencyLimit = concurrencyLimit;
            IncludeLoyaltyCounters = includeLoyaltyCounters;
            IgnoreArchiveCounters = ignoreArchiveCounters;
        }

        public override void Validate()
        {
            if(ConcurrencyLimit <= 0)
            {
                throw new InvalidOperationException("ConcurrencyLimit should be positive integer.");
            }
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            CheckIsAdminOrOperator(task.UserName, "Only administrators or operators can execute full recalculate counters.");
        }

        public override ScheduledTaskVersion Version => ScheduledTaskVersion.V2;
    }
}
