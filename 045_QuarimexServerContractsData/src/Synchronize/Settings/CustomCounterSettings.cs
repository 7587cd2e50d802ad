/*
 * Holds one custom counter's id, readiness, period, type and integer value, mapped to DataContract
 * names and MessagePack keys 0 to 4; the full constructor fills every member, and the empty one
 * leaves them at their defaults for serializers.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[MessagePackObject(false)]
	[DataContract]
	public class CustomCounterSettings
	{
		public CustomCounterSettings(Guid id, CounterReadiness readiness, CounterPeriod period, CustomCounterType counterType, int value)
		{
			Id = id;
			Readiness = readiness;
			Period = period;
			CounterType = counterType;
			Value = value;
		}

		public CustomCounterSettings()
		{
		}

        /// <summary>
        /// Key numbers fix each member's position in the MessagePack array, so reordering or
        /// reusing them changes how stored or sent data is read back.
        /// </summary>
        [Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

        [DataMember(Name = "readiness", IsRequired = true), Key(1)]
		public CounterReadiness Readiness { get; set; }

		[DataMember(Name = "period", IsRequired = true), Key(2)]
        public CounterPeriod Period { get; set; }

        [DataMember(Name = "counterType", IsRequired = true), Key(3)]
        public CustomCounterType CounterType { get; set; }

        [DataMember(Name = "value", IsRequired = true), Key(4)]
        public int Value { get; set; }
	}
}
