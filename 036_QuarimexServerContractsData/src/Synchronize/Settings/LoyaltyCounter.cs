/*
 * Pairs a counter id with its CounterPeriod; the setters are protected, so values come from the
 * two-argument constructor or from deserialization through the empty one.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract, MessagePackObject]
	public class LoyaltyCounter
	{
		public LoyaltyCounter(Guid counterId, CounterPeriod period)
		{
			CounterId = counterId;
			Period = period;
		}

		public LoyaltyCounter()
		{
		}

		[DataMember(Name = "counterId", IsRequired = true), Key(0)]
		public Guid CounterId { get; protected set; }

		[DataMember(Name = "period", IsRequired = true), Key(1)]
		public CounterPeriod Period { get; protected set; }
	}
}
