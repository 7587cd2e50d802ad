/*
 * Reads a wallet counter's value for a period: DAY maps to DayValue, WEEK to WeekBeginValue and
 * MONTH to MonthBeginValue. Any other period throws ArgumentOutOfRangeException.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public class UserWalletCounterForPos : AbstractCounterForPos
	{
		public virtual Guid UserWalletId { get; set; }



		public override decimal this[CounterPeriod period]
		{
			get
			{
				switch (period)
				{
					case CounterPeriod.DAY:
						return DayValue;
					case CounterPeriod.WEEK:
						return WeekBeginValue;
					case CounterPeriod.MONTH:
						return MonthBeginValue;
					default:
						throw new ArgumentOutOfRangeException(nameof(period), period, null);
				}
			}
		}
	}
}
