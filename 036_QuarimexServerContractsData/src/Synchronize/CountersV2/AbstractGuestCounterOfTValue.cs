using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    /// <summary>
    /// Счетчик.
    /// </summary>
    [DataContract(Name = "agc")]
    public class AbstractGuestCounter<TValue>
    {
		/// <summary>
		/// Protected, so only derived counter types can be built; every period value is taken as
		/// given, with no check that they agree with each other.
		/// </summary>
		protected AbstractGuestCounter(
			Guid parentEntityId,
			CounterMetric metric,
			DateTime updateTime,
			TValue allTimeValue,
			TValue dayValue,
			TValue weekValue,
			TValue monthValue,
			TValue quarterValue,
			TValue yearValue,
			TValue weekBeginValue,
			TValue monthBeginValue
			)
		{
			ParentEntityId = parentEntityId;
			Metric = metric;
			UpdateTime = updateTime;
			// WeekBeginValue and MonthBeginValue hold the week and month values from before the
			// update, so a period's growth is its current value minus its begin value, e.g. week
			// 12 with begin 9 means 3 added in this update.
			AllTimeValue = allTimeValue;
			DayValue = dayValue;
			WeekValue = weekValue;
			MonthValue = monthValue;
			QuarterValue = quarterValue;
			YearValue = yearValue;
			WeekBeginValue = weekBeginValue;
			MonthBeginValue = monthBeginValue;
		}
		/// <summary>
		/// Родительский объект. Как правило пользователь гостевой карты.
		/// </summary>
		[DataMember(Name = "peid")]
		public Guid ParentEntityId { get; private set; }
		/// <summary>
		/// Метрика счетчика.
		/// </summary>
		[DataMember(Name = "metric")]
		public virtual CounterMetric Metric { get; private set; }
		/// <summary>
		/// Абсолютное значение счетчика.
		/// </summary>
		[DataMember(Name = "at")]
		public virtual TValue AllTimeValue { get; private set; }
		/// <summary>
		/// Значение счетчика за день.
		/// </summary>
		[DataMember(Name = "d")]
		public virtual TValue DayValue { get; private set; }
		/// <summary>
		/// Значение счетчика за неделю.
		/// </summary>
		[DataMember(Name = "w")]
		public virtual TValue WeekValue { get; private set; }
		/// <summary>
		/// Значение счетчика за месяц.
		/// </summary>
		[DataMember(Name = "m")]
		public virtual TValue MonthValue { get; private set; }
		/// <summary>
		/// Значение счетчика за квартал.
		/// </summary>
		[DataMember(Name = "q")]
		public virtual TValue QuarterValue { get; private set; }
		/// <summary>
		/// Значение счетчика за год.
		/// </summary>
		[DataMember(Name = "y")]
		public virtual TValue YearValue { get; private set; }
		/// <summary>
		/// Значение счетчика за неделю до обновления.
		/// </summary>
		[DataMember(Name = "wb")]
		public virtual TValue WeekBeginValue { get; private set; }
		/// <summary>
		/// Значение счетчика за месяц до обновления.
		/// </summary>
		[DataMember(Name = "mb")]
		public virtual TValue MonthBeginValue { get; private set; }
		/// <summary>
		/// Дата последнего изменения счетчика.
		/// </summary>
		[DataMember(Name = "ut")]
		public virtual DateTime UpdateTime { get; private set; }

		/// <summary>
		/// Maps each CounterPeriod onto its property so callers can pick a period at run time;
		/// virtual so derived counters can override the lookup as well as the properties.
		/// </summary>
		public virtual TValue this[CounterPeriod period]
		{
			get
			{
				switch (period)
				{
					case CounterPeriod.AllTime:
						return AllTimeValue;
					case CounterPeriod.Day:
						return DayValue;
					case CounterPeriod.Week:
						return WeekValue;
					case CounterPeriod.Month:
						return MonthValue;
					case CounterPeriod.Quarter:
						return QuarterValue;
					case CounterPeriod.Year:
						return YearValue;
					case CounterPeriod.WeekBegin:
						return WeekBeginValue;
					case CounterPeriod.MonthBegin:
						return MonthBeginValue;
				}
				// Reached for any period value outside the eight handled cases, such as an
				// undefined cast integer.
				throw new ArgumentOutOfRangeException(nameof(period), period, null);
			}
		}
    }
}
