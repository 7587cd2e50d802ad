/*
 * Asks for counter values for a set of guests over the given periods and metrics, using enum types
 * from the common library. No array is checked, so any of them may be null or empty.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class GetCountersRequest
    {
        public GetCountersRequest(Guid[] guestIds, CounterPeriod[] periods, CounterMetric[] metrics)
        {
            GuestIds = guestIds;
            Periods = periods;
            Metrics = metrics;
        }

        [DataMember(Name = "guestIds")]
        public Guid[] GuestIds { get; private set; }

        [DataMember(Name = "periods")]
        public CounterPeriod[] Periods { get; private set; }

        [DataMember(Name = "metrics")]
        public CounterMetric[] Metrics { get; private set; }
    }
}
