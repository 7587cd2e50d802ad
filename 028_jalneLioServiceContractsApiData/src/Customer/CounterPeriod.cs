using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Периоды счетчиков
	/// </summary>

	[DataContract]
	public enum CounterPeriod {
		/// <summary>
		/// За все время
		/// </summary>
		[EnumMember] AllTime,
		/// <summary>
		/// За день
		/// </summary>
		[EnumMember] Day,
		/// <summary>
		/// За неделю
		/// </summary>
		[EnumMember] Week,
		/// <summary>
		/// За месяц (скользящий с последнего)
		/// </summary>
		[EnumMember] Month,
		/// <summary>
		/// За квартал (скользящий с последнего)
		/// </summary>
		[EnumMember] Quarter,
		/// <summary>
		/// За год (скользящий с последнего)
		/// </summary>
		[EnumMember] Year,
		/// <summary>
		/// Начало текущей недели
		/// </summary>
		[EnumMember] WeekBegin,
		/// <summary>
		/// Начало текущего месяца
		/// </summary>
		[EnumMember] MonthBegin
	}
}
