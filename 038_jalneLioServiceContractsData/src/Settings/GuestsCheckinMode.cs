/*
 * Check-in flags where CardAndPhone equals Card | Phone (1 | 2 = 3), and the obsolete FindFaceId
 * keeps bit 4.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings { 
	[DataContract]
	[Flags]
	public enum GuestsCheckinMode : byte {
		[EnumMember]
		None = 0,
		[EnumMember]
		Card = 1,
		[EnumMember]
		Phone = 2,
		[Obsolete]
		[EnumMember]
		FindFaceId = 4,
		[EnumMember]
		CardAndPhone = 3
	}
}
