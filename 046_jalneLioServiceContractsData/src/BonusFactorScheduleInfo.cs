using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	/// Сводка по расписанию корректировки коэффициента бонусной программы
	/// </summary>
	[DataContract]
	public sealed class BonusFactorScheduleInfo
	{
		/// <summary>
		///  ID расписания КБП
		/// </summary>
		[DataMember (IsRequired=true)]
		public Guid Id { get; set; }

		/// <summary>
		///  Время начала интервала действия заданного коэффициента
		/// </summary>
		[DataMember (IsRequired=true)]
		public TimeSpan TimeFrom {get; set;}

		/// <summary>
		///  Время окончания интервала заданного коэффициента
		/// </summary>
		[DataMember (IsRequired=true)]
		public TimeSpan TimeTo {get; set;}

		/// <summary>
		/// One flag per weekday; the TimeFrom–TimeTo interval applies only on days set to true.
		/// </summary>
		[DataMember (IsRequired=true)]
		public Boolean Monday {get; set;}

		[DataMember (IsRequired=true)]
		public Boolean Tuesday { get; set; }

		[DataMember (IsRequired=true)]
		public Boolean Wednesday { get; set; }

		[DataMember (IsRequired=true)]
		public Boolean Thursday { get; set; }

		[DataMember (IsRequired=true)]
		public Boolean Friday {get; set; }

		[DataMember (IsRequired=true)]
		public Boolean Saturday { get; set; }

		[DataMember (IsRequired=true)]
		public Boolean Sunday { get; set; }

		/// <summary>
		/// Признак "Корректировать заказ при создании"
		/// </summary>
		[DataMember (IsRequired=true)]
		public bool ApplyOnCreateOrder { get; set; }

		/// <summary>
		///  Признак "Корректировать заказ при закрытии"
		/// </summary>
		[DataMember (IsRequired=true)]
		public bool ApplyOnCloseOrder { get; set; }

		/// <summary>
		///  Признак "Корректировать позиции с открытыми чеками"
		/// </summary>
		[DataMember (IsRequired=true)]
		public bool ApplyOnOrderItemPrintTime { get; set; }
	}
}
