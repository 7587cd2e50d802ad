/*
 * Converts stored monitoring events into PosMonitoringEvent transfer objects for the server. Build
 * copies the common fields, marking the time as UTC, and Fill adds the fields of the concrete
 * event type. The only rejected case is an offline period shorter than five minutes, for which
 * Build returns null. Event types that match no case are sent with just the common fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Server.Contracts.Data.Monitoring;
using jalneLio.Common;

namespace midaRex.Pos.Synchronization.Metrics
{
    internal class MonitoringEventBuilder
    {
        private const int DefaultPeriod = 5;

        public PosMonitoringEvent Build(MonitoringEvent posEvent, string posLogin, Guid posId)
        {
            PosMonitoringEvent result = new PosMonitoringEvent
            {
                Id = posEvent.Id,
                PosLogin = posLogin,
                PosId = posId,
                TimeUtc = DateTime.SpecifyKind(posEvent.TimeUtc, DateTimeKind.Utc),
                Type = posEvent.Type
            };
            // SpecifyKind above only relabels the stored time as UTC; it does not shift its value.
            var (filledSuccessfully, fillEvent) = Fill(posEvent, result);
            if (!filledSuccessfully)
            {
                return null;
            }
            return fillEvent;
        }

        private (bool isSuccess, PosMonitoringEvent monitoringEvent) Fill(MonitoringEvent boEvent, PosMonitoringEvent dtoEvent)
        {
            switch (boEvent.DeserializedEvent)
            {
                case PosOfflineEvent arg:
                    // Begin 10:00 and End 10:07 give 7 minutes, so the event is kept; an event
                    // with no End gives 0 and is always dropped.
                    dtoEvent.OfflineMinutes = GetPeriodInMinutes(arg);
                    if (dtoEvent.OfflineMinutes < DefaultPeriod)
                    {
                        return (isSuccess: false, monitoringEvent: null);
                    }
                    break;
                case FailedPaymentEvent arg:
                    dtoEvent.FailedPaymentReason = arg.Reason.ToString();
                    break;
                case LongExecutionTimeEvent arg:
                    dtoEvent.Method = arg.Method;
                    dtoEvent.ExecutionTime = arg.ExecutionTime;
                    break;
                case LogWarningEvent arg:
                    dtoEvent.Message = arg.Message;
                    break;
                case PosAvailabilityChangedEvent arg:
                    dtoEvent.AgentId = arg.AgentId;
                    dtoEvent.TerminalId = arg.TerminalId;
                    dtoEvent.CrmId = arg.CrmId;
                    // Without an offset the current UTC time is used.
                    dtoEvent.FrontTimeUtc = arg.DateTimeOffset?.UtcDateTime ?? DateTime.UtcNow;
                    dtoEvent.PosAvailabilityChangedEventValue = arg.Value;
                    break;
                case QuarimexFaultEvent arg:
                    dtoEvent.QuarimexFaultReason = EnumUtils.Convert<Quarimex.Pos.Domain.BO.Monitoring.QuarimexFaultReason, Quarimex.Server.Contracts.Data.Monitoring.QuarimexFaultReason>(arg.Type);
                    dtoEvent.ErrorMessage = arg.ErrorMessage;
                    break;
            }
            return (isSuccess: true, dtoEvent);
        }

        private int GetPeriodInMinutes(PosOfflineEvent posEvent)
        {
            if (string.IsNullOrWhiteSpace(posEvent.End))
            {
                return 0;
            }
            // Both strings are parsed with the current culture. Convert.ToInt32 rounds to the
            // nearest whole minute with ties to even, so 4.5 minutes becomes 4 and is dropped,
            // while 4.6 becomes 5 and is kept.
            DateTime endDateTime = DateTime.Parse(posEvent.End);
            DateTime beginDateTime = DateTime.Parse(posEvent.Begin);
            return Convert.ToInt32((endDateTime - beginDateTime).TotalMinutes);
        }
    }
}
