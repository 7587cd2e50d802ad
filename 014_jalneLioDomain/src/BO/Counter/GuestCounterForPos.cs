/*
 * A flat decimal counter for one guest, shaped for point-of-sale sync, which adds the guest's
 * SpecificLoginInfoId and LoginEntryId to the shared slots. Its indexer maps each listed period to
 * the matching decimal property, and any period not listed throws ArgumentOutOfRangeException.
 */
using System;

using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public class GuestCounterForPos : AbstractCounterForPos
	{
		public virtual Guid SpecificLoginInfoId { get; set; }

		public virtual Guid LoginEntryId { get; set; }

		public override decimal this[CounterPeriod period]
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
	}
}
