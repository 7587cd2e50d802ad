/*
 * Byte flags for guest check-in modes, where each member is a bit that can be combined.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	[System.Flags]
	public enum GuestsCheckinMode : byte
	{
		[EnumMember]
		None = 0x00,
		[EnumMember]
		Card = 0x01,
		[EnumMember]
		Phone = 0x02,
		[System.Obsolete]
		[EnumMember]
		FindFaceId = 0x04,

		/// <summary>
		/// Equals Card | Phone (0x01 | 0x02 = 0x03), so it has both bits set.
		/// </summary>
		[EnumMember]
		CardAndPhone = 0x03,
	}
}
