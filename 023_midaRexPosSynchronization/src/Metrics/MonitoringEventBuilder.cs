/*
 * Converts stored monitoring events into PosMonitoringEvent contracts: Build copies the shared
 * fields plus the POS login and id, then Fill adds the fields of the event's deserialized type.
 * Offline events shorter than five minutes, or with no end, are dropped, and Build returns null
 * for them. Every other event type, including ones matched by no case, is returned.
 */
using jalneLio.Common;
using Quarimex.Server.Contracts.Data.Monitoring;
using Quarimex.Pos.Domain.BO.Monitoring;
using System;

namespace midaRex.Pos.Synchronization.Metrics
{
    internal class MonitoringEventBuilder
    {
        /// <summary>
        /// Minimum length in minutes for an offline period to be reported.
        /// </summary>
        private const int DefaultPeriod = 5;
        
        public PosMonitoringEvent Build(MonitoringEvent posEvent, string posLogin, Guid posId)
        {
            // SpecifyKind only labels the stored time as UTC and does not convert it.
            var dtoEvent = new PosMonitoringEvent
            {
                Id = posEvent.Id,
                PosLogin = posLogin,
                PosId = posId,
                TimeUtc = DateTime.SpecifyKind(posEvent.TimeUtc, DateTimeKind.Utc),
                Type = posEvent.Type,
            };
            
            var (fillResult, result) = Fill(posEvent, dtoEvent);
            return fillResult ? result : null;
        }

        private (bool, PosMonitoringEvent) Fill(MonitoringEvent boEvent, PosMonitoringEvent dtoEvent)
        {
            switch (boEvent.DeserializedEvent)
            {
                case PosOfflineEvent offlineEvent:
                    dtoEvent.OfflineMinutes = GetPeriodInMinutes(offlineEvent);
                    // Example: Begin at minute 0 and End at minute 3 gives 3, which is below 5, so
                    // the event is dropped.
                    if (dtoEvent.OfflineMinutes < DefaultPeriod)
                        return (false, null);
                    break;
                case FailedPaymentEvent failedPaymentEvent:
                    dtoEvent.FailedPaymentReason = failedPaymentEvent.Reason.ToString();
                    break;
                case LongExecutionTimeEvent longExecutionTimeEvent:
                    dtoEvent.Method = longExecutionTimeEvent.Method;
                    dtoEvent.ExecutionTime = longExecutionTimeEvent.ExecutionTime;
                    break;
                case LogWarningEvent logWarningEvent:
                    dtoEvent.Message = logWarningEvent.Message;
                    break;
                case PosAvailabilityChangedEvent posAvailabilityChangedEvent:
                    dtoEvent.AgentId = posAvailabilityChangedEvent.AgentId;
                    dtoEvent.TerminalId = posAvailabilityChangedEvent.TerminalId;
                    dtoEvent.CrmId = posAvailabilityChangedEvent.CrmId;
                    // Without a front-side time offset the current UTC time is reported instead.
                    dtoEvent.FrontTimeUtc = posAvailabilityChangedEvent.DateTimeOffset?.UtcDateTime ?? SystemTime.Now.ToUniversalTime();
                    dtoEvent.PosAvailabilityChangedEventValue = posAvailabilityChangedEvent.Value;
                    break;
                case QuarimexFaultEvent quarimexFaultEvent:
                    // Converts the domain fault enum to the contract enum with the same name.
                    dtoEvent.QuarimexFaultReason = EnumUtils.Convert<Quarimex.Pos.Domain.BO.Monitoring.QuarimexFaultReason, Quarimex.Server.Contracts.Data.Monitoring.QuarimexFaultReason>(quarimexFaultEvent.Type);
                    dtoEvent.ErrorMessage = quarimexFaultEvent.ErrorMessage;
                    break;
            }

            // Types matched by no case above keep only the common fields.
            return (true, dtoEvent);
        }

        private int GetPeriodInMinutes(PosOfflineEvent posEvent)
        {
            // An open offline period with no End gives 0, so Fill drops it.
            if (String.IsNullOrWhiteSpace(posEvent.End))
                return 0;

            // DateTime.Parse uses the current culture and throws on text it cannot read.
            var endTime = DateTime.Parse(posEvent.End);
            var beginTime = DateTime.Parse(posEvent.Begin);
            // Convert.ToInt32 rounds to nearest with ties to even: 4.5 minutes becomes 4 and is
            // dropped, and 5.5 becomes 6.
            return Convert.ToInt32((endTime - beginTime).TotalMinutes);
        }
        
    }
}
