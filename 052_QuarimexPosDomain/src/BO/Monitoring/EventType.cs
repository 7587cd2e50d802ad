namespace Quarimex.Pos.Domain.BO.Monitoring
{
    /// <summary>
    /// Explicit values starting at 1. None of the members is 0.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Raised when the POS goes offline.
        /// </summary>
        PosOfflineEvent = 1,
        FailedPaymentEvent = 2,
        LongExecutionTimeEvent = 3,
        LogWarningEvent = 4,
        PosAvailabilityChangedEvent = 5,

        /// <summary>
        /// Возникла ошибка выполнения, причина указана в <see cref="QuarimexFaultReason"/>
        /// </summary>
        QuarimexFaultEvent = 6

    }
}
