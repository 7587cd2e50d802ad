using System;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.Mobile
{
	/// <summary>
	/// Flags, yet TableService is 0 and so cannot be tested as a bit.
	/// </summary>
	[Flags]
	public enum MidaRexMobileServiceType
	{
		/// <summary>
		/// Только посадки
		/// </summary>
		TableService = 0,

		/// <summary>
		/// Только фастфуд
		/// </summary>
		FastFood = 1,

		/// <summary>
		/// Фастфуд и посадки вместе
		/// </summary>
		[EnumMember]
		FastFoodAndTableService = 2
	}
}
