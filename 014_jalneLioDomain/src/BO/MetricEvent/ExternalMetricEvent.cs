/*
 * Flat metric event record carrying an id, revision, time of occurrence, event type, a context
 * string and a decimal value.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.MetricEvent
{
    public class ExternalMetricEvent : IMainToPosSyncedEntity, IRevision
    {
        public Guid Id { get; set; }

        public long Revision { get; set; }

        public DateTimeOffset WhenHappened { get; set; }

        public MetricEventType EventType { get; set; }

        public string Context { get; set; }

        public decimal Value { get; set; }
    }
}
