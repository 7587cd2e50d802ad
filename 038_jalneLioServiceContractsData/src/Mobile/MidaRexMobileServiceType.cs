/*
 * Mobile service kinds, with TableService 0, FastFood 1 and FastFoodAndTableService 2;
 * FastFoodAndTableService is a value of its own.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Mobile
{
	[DataContract]
	[Flags]
	public enum MidaRexMobileServiceType
	{
		[EnumMember]
		TableService = 0,

		[EnumMember]
		FastFood = 1,

		[EnumMember]
		FastFoodAndTableService = 2
	}
}
