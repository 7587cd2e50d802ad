/*
 * Serializable data-contract enum with three mobile service modes, each exposed to serialization
 * through EnumMember.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Mobile
{
	[DataContract, Flags]
	public enum MidaRexMobileServiceType
	{
		[EnumMember]
		TableService = 0x0,

		[EnumMember]
		FastFood = 0x1,

		[EnumMember]
		FastFoodAndTableService = 0x2
	}
}
