/*
 * Discriminator numbered from 1; MonitoringEvent.DeserializedEvent maps each value to its PosEvent
 * subclass.
 */
namespace Quarimex.Pos.Domain.BO.Monitoring
{
    public enum EventType
    {
        PosOfflineEvent = 1,
        FailedPaymentEvent = 2,
        LongExecutionTimeEvent = 3,
        LogWarningEvent = 4,
        PosAvailabilityChangedEvent = 5,
        QuarimexFaultEvent = 6
    }
}
