/*
 * Stores a monitoring event as an entity holding its kind, its payload as a JSON string and a UTC
 * timestamp. Nothing is parsed on creation. DeserializedEvent turns the string back into the
 * matching PosEvent subclass on each read, choosing the subclass by Type.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    public class MonitoringEvent: BaseEntity
    {
        public virtual string Event { get; set; }

        public virtual PosEvent DeserializedEvent
        {
            get
            {
                // Each read parses Event anew, so changes made to the returned object do not reach
                // the stored string. A Type value with no case here throws
                // ArgumentOutOfRangeException.
                switch (Type)
                {
                    case EventType.PosOfflineEvent:
                        return Event.FromJson<PosOfflineEvent>();
                    case EventType.FailedPaymentEvent:
                        return Event.FromJson<FailedPaymentEvent>();
                    case EventType.LongExecutionTimeEvent:
                        return Event.FromJson<LongExecutionTimeEvent>();
                    case EventType.LogWarningEvent:
                        return Event.FromJson<LogWarningEvent>();
                    case EventType.PosAvailabilityChangedEvent:
                        return Event.FromJson<PosAvailabilityChangedEvent>();
                    case EventType.QuarimexFaultEvent:
                        return Event.FromJson<QuarimexFaultEvent>();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public virtual EventType Type { get; protected set; }

        public virtual DateTime TimeUtc { get; set; }


        public MonitoringEvent(EventType type, string eventData)
        {
            Event = eventData;
            Type = type;
            // The timestamp comes from SystemTime rather than from the caller, so every event
            // built through this constructor is stamped with its creation time.
            TimeUtc = SystemTime.UtcNow;
        }

        protected MonitoringEvent()
        {
            
        }
    }
}
