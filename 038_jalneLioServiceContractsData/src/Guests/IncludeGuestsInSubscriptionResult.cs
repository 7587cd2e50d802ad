/*
 * Returns a count, an SMS balance and a flag for showing a balance notification, all optional in
 * both serializers.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class IncludeGuestsInSubscriptionResult
	{
		[DataMember]
		[ProtoMember(1)]
		public int Count { get; set; }

		[DataMember]
		[ProtoMember(2)]
		public bool ShowSmsBalanceNotification { get; set; }

		[DataMember]
		[ProtoMember(3)]
		public int SmsBalance { get; set; }
	}
}
