namespace jalneLio.Domain.BO
{
    using System;

    using Common;
    using Common.Domain.BO.DB;

    /// <summary>
    /// История выполнения периодических действий для организации.
    /// </summary>
    public class PeriodicActionsExecutionHistory : BaseRevisionEntity, ICompanyIdLinkedEntity, IMigratableToNetwork
    {
        protected PeriodicActionsExecutionHistory()
        {
        }

        /// <summary>
        /// Историческая статистика выполнения периодических действий для организации
        /// </summary>
        /// <param name="companyId">ID компании</param>
        /// <param name="whenStarted">Время запуска</param>
        /// <param name="executionTime">Длительность выполнения</param>
        /// <param name="executionMode">Режим запуска</param>
        /// <param name="executionResult">Результат выполнения</param>
        public PeriodicActionsExecutionHistory(short companyId, DateTime whenStarted, int executionTime, PeriodicActionExecutionMode executionMode, PeriodicActionExecutionResult executionResult)
        {
            // This is an immutable snapshot of one statistics row. Rank, IsActual and
            // ExecutionHour are not copied.
            CompanyId = companyId;
            WhenStarted = whenStarted;
            ExecutionTime = executionTime;
            ExecutionResult = executionResult;
            ExecutionMode = executionMode;
        }

        #region Constructors

        /// <summary>
        /// Историческая статистика выполнения периодических действий для организации
        /// </summary>
        /// <param name="stat">Статистика выполнения</param>
        public PeriodicActionsExecutionHistory(PeriodicActionsExecutionStatistics stat)
            : this(stat.CompanyId, stat.WhenStarted, stat.ExecutionTime, stat.ExecutionMode, stat.ExecutionResult)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Id Компании.
        /// </summary>
        public virtual short CompanyId { get; protected set; }

        /// <summary>
        /// Время запуска.
        /// </summary>
        public virtual DateTime WhenStarted { get; protected set; }

        /// <summary>
        /// Длительность выполнения
        /// </summary>
        public virtual int ExecutionTime { get; protected set; }

        /// <summary>
        /// Результат выполнения.
        /// </summary>
        public virtual PeriodicActionExecutionResult ExecutionResult { get; protected set; }

        /// <summary>
        /// Режим запуска.
        /// </summary>
        public virtual PeriodicActionExecutionMode ExecutionMode { get; protected set; }

        #endregion

        /// <summary>
        /// Migration is not supported for history rows, so a call always throws.
        /// </summary>
        public virtual void MigrateToNetwork(Network network)
        {
            throw new NotSupportedException("This method shouldn't be used.");
        }
    }
}
