/*
 * Persisted monitoring record that holds an event as a JSON string, its EventType and a UTC
 * timestamp. Type is fixed at construction and decides which PosEvent subclass DeserializedEvent
 * parses Event into.
 */
using System;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    public class MonitoringEvent : BaseEntity
    {
        public virtual string Event { get; set; }

        public virtual PosEvent DeserializedEvent
        {
            get
            {
                // The string is parsed again on every access, with nothing cached; a Type outside
                // the six handled values throws, so each new EventType needs its own case here.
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
            // Stamped from SystemTime when the record is created, not taken from the event
            // payload.
            TimeUtc = SystemTime.UtcNow;
        }

        protected MonitoringEvent()
        {
        }
    }
}
