/*
 * One counter value for a guest, tagged with a CounterPeriod and a CounterMetric from the shared
 * enums. The constructor fixes all four values, and they stay read-only to other code.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class GuestCounter
	{
		public GuestCounter(
			Guid guestId, 
			CounterPeriod period, 
			CounterMetric metric, 
			decimal value)
		{
			GuestId = guestId;
			Period = period;
			Metric = metric;
			Value = value;
		}

		[DataMember(Name = "guestId")]
		public Guid GuestId { get; private set; }

		[DataMember(Name = "period")]
		public CounterPeriod Period { get; private set; }

		[DataMember(Name = "metric")]
		public CounterMetric Metric { get; private set; }

		[DataMember(Name = "value")]
		public decimal Value { get; private set; }
	}
}
