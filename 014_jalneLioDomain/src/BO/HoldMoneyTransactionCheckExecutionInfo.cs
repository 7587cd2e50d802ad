namespace jalneLio.Domain.BO
{
    using System;
    using Common.Domain.BO.DB;

    /// <summary>
    /// Содержит информацию о выполнении задачи проверки транзакций удержания денег.
    /// </summary>
    public class HoldMoneyTransactionCheckExecutionInfo : BaseEntity
    {
        protected HoldMoneyTransactionCheckExecutionInfo(){}

        /// <summary>
        /// Null revision means none is known yet.
        /// </summary>
        public HoldMoneyTransactionCheckExecutionInfo(long? lastKnownRevision, DateTime lastExecutionDate)
        {
            LastKnownRevision = lastKnownRevision;
            LastExecutionDate = lastExecutionDate;
        }


        /// <summary>
        /// Последняя известная ревизия в БД
        /// </summary>
        public virtual long? LastKnownRevision { get; set; }

        /// <summary>
        /// Дата последнего выполнения задачи.
        /// </summary>
        public virtual DateTime LastExecutionDate { get; set; }
    }
}
