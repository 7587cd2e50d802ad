using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Counter
{
	/// <summary>
	/// Generic counter: one metric for one parent entity, with values for each period. TValue
	/// depends on the metric, for example int for counts and decimal for sums.
	/// </summary>
	public abstract class AbstractCounter<TValue, TParentEntity> : BaseSyncedRevisionEntity
	{
		protected AbstractCounter() { }

		/// <summary>
		/// Only the parent, metric and time are set; every period value starts at default(TValue).
		/// </summary>
		protected AbstractCounter(TParentEntity parent, CounterMetric metric, DateTime updateTime)
		{
			Parent = parent;
			Metric = metric;
			UpdateTime = updateTime;
		}

		/// <summary>
		/// Возвращает родительский объект, для которого собирается статистика взаимодействия.
		/// </summary>
		public virtual TParentEntity Parent { get; set; }

		/// <summary>
		/// Возвращает тип статистики. Параметры сбора:
		/// <para>1. Количество покупок (PurchaseCount). Тип значения - целочисленный.</para>
		/// <para>2. Сумма покупок (PurchaseSum). Тип значения = сумма, например decimal.</para>
		/// <para>3. Количество дней с последней покупки (DaysSinceLastPurchase). Тип значения = количество дней, например целочисленное.</para>
		/// <para>4. Количество посещений (VisitNumber). Тип значения - целочисленный.</para>
		/// </summary>
		public virtual CounterMetric Metric { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за все время.
		/// </summary>
		public virtual TValue AllTimeValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за сутки.
		/// </summary>
		public virtual TValue DayValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за неделю.
		/// </summary>
		public virtual TValue WeekValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за месяц.
		/// </summary>
		public virtual TValue MonthValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за квартал.
		/// </summary>
		public virtual TValue QuarterValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за год.
		/// </summary>
		public virtual TValue YearValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за начало недели.
		/// </summary>
		public virtual TValue WeekBeginValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за начало месяца
		/// </summary>
		public virtual TValue MonthBeginValue { get; set; }

		/// <summary>
		/// Возвращает значение счетчика за заданный период.
		/// </summary>
		/// <param name="period">Период.</param>
		/// <returns>Значение счетчика за заданный период.</returns>
		public virtual TValue this[CounterPeriod period]
		{
			get
			{
				// Each CounterPeriod maps to exactly one stored property. Adding a period needs a
				// new case here, otherwise the default branch throws.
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
					default:
						// Unknown or cast enum values throw instead of returning a default.
						throw new ArgumentOutOfRangeException(nameof(period), period, null);
				}
			}
		}

		/// <summary>
		/// Возвращает или задает время обновления значения счетчика.
		/// </summary>
		public virtual DateTime UpdateTime { get; set; }
	}
}
