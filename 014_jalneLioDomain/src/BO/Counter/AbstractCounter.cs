/*
 * Holds per-period aggregate values of one metric for a parent entity, plus a flat decimal-only
 * shape used for point-of-sale sync. AbstractCounter is generic over the value type and leaves
 * each subclass to define how two values combine, through MergeValues. MergeCounters applies that
 * rule slot by slot, and the period indexer gives read access by CounterPeriod. Company and
 * CompanyId are set together in the constructor, and only subclasses can change them.
 * AbstractCounterForPos carries the same slots as plain decimals, has a settable CompanyId, and
 * leaves the period mapping to its subclasses.
 */
using System;

using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public abstract class AbstractCounter<TValue, TParentEntity> : BaseRevisionEntity, IMainToPosSyncedEntity, ICompanyEntity
	{
		/// <summary>
		/// This is the combination rule MergeCounters uses for each slot it merges; a summing
		/// subclass, for example, turns 3 and 4 into 7.
		/// </summary>
		public abstract TValue MergeValues(TValue currentValue, TValue otherValue);

		protected AbstractCounter() { }

		/// <summary>
		/// Company and CompanyId are both read from companyEntity, so they start out in step. A
		/// companyEntity whose Company is null fails here. UpdateTime starts at the moment of
		/// creation.
		/// </summary>
		protected AbstractCounter(TParentEntity parent, CounterMetric metric, ICompanyEntity companyEntity)
		{
			Parent = parent;
			Metric = metric;
			UpdateTime = Common.SystemTime.Now;

			Company = companyEntity.Company;
			CompanyId = companyEntity.Company.Id;
		}

		public virtual TParentEntity Parent { get; set; }

		public virtual CounterMetric Metric { get; set; }


		public virtual TValue AllTimeValue { get; set; }

		public virtual TValue DayValue { get; set; }

		public virtual TValue WeekValue { get; set; }

		public virtual TValue MonthValue { get; set; }

		public virtual TValue QuarterValue { get; set; }

		public virtual TValue YearValue { get; set; }


		public virtual TValue WeekBeginValue { get; set; }

		public virtual TValue MonthBeginValue { get; set; }


		public virtual TValue Custom0Value { get; set; }

		public virtual TValue Custom1Value { get; set; }

		public virtual TValue Custom2Value { get; set; }

		public virtual TValue Custom3Value { get; set; }

		public virtual TValue Custom4Value { get; set; }


		/// <summary>
		/// Read-only lookup from a period to its stored slot. A period outside the listed cases
		/// throws ArgumentOutOfRangeException instead of returning a default value.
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
					case CounterPeriod.Custom0:
						return Custom0Value;
					case CounterPeriod.Custom1:
						return Custom1Value;
					case CounterPeriod.Custom2:
						return Custom2Value;
					case CounterPeriod.Custom3:
						return Custom3Value;
					case CounterPeriod.Custom4:
						return Custom4Value;
					default:
						throw new ArgumentOutOfRangeException(nameof(period), period, null);
				}
			}
		}

		public virtual DateTime UpdateTime { get; set; }

		public virtual short CompanyId { get; protected set; }

		public virtual Company Company { get; protected set; }

		/// <summary>
		/// Computed from Company on every read, so Company must be loaded, and the value follows
		/// any change to Company.
		/// </summary>
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		/// <summary>
		/// Replaces this counter's AllTime, Day, Week, Month, Quarter, Year, WeekBegin and
		/// MonthBegin slots with MergeValues(own, other). otherCounter is only read. A null
		/// otherCounter throws before any slot changes.
		/// </summary>
		public virtual void MergeCounters(AbstractCounter<TValue, TParentEntity> otherCounter)
		{
			AllTimeValue = MergeValues(AllTimeValue, otherCounter.AllTimeValue);

			DayValue = MergeValues(DayValue, otherCounter.DayValue);
			WeekValue = MergeValues(WeekValue, otherCounter.WeekValue);
			MonthValue = MergeValues(MonthValue, otherCounter.MonthValue);
			QuarterValue = MergeValues(QuarterValue, otherCounter.QuarterValue);
			YearValue = MergeValues(YearValue, otherCounter.YearValue);

			WeekBeginValue = MergeValues(WeekBeginValue, otherCounter.WeekBeginValue);
			MonthBeginValue = MergeValues(MonthBeginValue, otherCounter.MonthBeginValue);
		}
	}

	public abstract class AbstractCounterForPos : IMainToPosSyncedEntity
	{
		public virtual Guid Id { get; set; }

		public virtual long Revision { get; set; }

		public virtual CounterMetric Metric { get; set; }

		public virtual decimal AllTimeValue { get; set; }

		public virtual decimal DayValue { get; set; }

		public virtual decimal WeekValue { get; set; }

		public virtual decimal MonthValue { get; set; }

		public virtual decimal QuarterValue { get; set; }

		public virtual decimal YearValue { get; set; }

		public virtual decimal WeekBeginValue { get; set; }

		public virtual decimal MonthBeginValue { get; set; }

		public virtual decimal Custom0Value { get; set; }

		public virtual decimal Custom1Value { get; set; }

		public virtual decimal Custom2Value { get; set; }

		public virtual decimal Custom3Value { get; set; }

		public virtual decimal Custom4Value { get; set; }

		public virtual DateTime UpdateTime { get; set; }


		public virtual short CompanyId { get; set; }

		/// <summary>
		/// Each subclass decides which periods it maps; there is no base mapping.
		/// </summary>
		public abstract decimal this[CounterPeriod period] { get; }
	}
}
