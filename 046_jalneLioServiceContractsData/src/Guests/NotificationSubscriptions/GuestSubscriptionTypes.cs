/*
 * The kinds of guest notification subscription. Numbering starts at 1, so a zero value matches no
 * member.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
	[DataContract]
	public enum GuestSubscriptionTypes
	{
		[EnumMember]
		Wallet = 1,
		[EnumMember]
		Category = 2,
		[EnumMember]
		MagnetCard = 3,
        [EnumMember]
        ProgramParticipation = 4,
        [EnumMember]
        SimplePush = 5
	}
}
