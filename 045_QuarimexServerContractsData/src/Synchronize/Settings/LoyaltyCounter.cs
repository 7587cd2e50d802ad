/*
 * Pairs a counter id with a period; the setters are protected, so outside code sets them only
 * through the constructor or a serializer.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[MessagePackObject(false)]
	[DataContract]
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

        [DataMember(Name = "counterId", IsRequired = true)]
	    [Key(0)]
        public Guid CounterId { get; protected set; }

        [DataMember(Name = "period", IsRequired = true)]
        [Key(1)]
        public CounterPeriod Period { get; protected set; }
    }
}
