/*
 * Extension methods that report a guest's order total and order count for a counter period, plus
 * two-way mapping between OrderHistoryPeriod and CounterPeriod. Each figure adds three parts: the
 * stored guest counter, orders not yet sent, and the current order if the context is an order
 * context and that order is still open. GetOrdersSum can also log these parts, but only for
 * periods whose bit is set in the context's PeriodsToLogOrderSums mask.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context.Counter
{
	public static class CounterHelper
	{
		/// <summary>
		/// Example: stored 100, not sent 20, open current order with SumAfterDiscount 15 gives 135.
		/// If the context is not an IOrderConditionContext, or its order is closed, the current
		/// order adds zero and the result is 120.
		/// </summary>
		public static decimal GetOrdersSum(this IChequeCounterContext counterContext, Guid guestId, CounterPeriod counterPeriod)
		{
			decimal counterOrdersSum = counterContext.GetDecimalCounterValue(CounterParentEntityType.Guest, guestId, CounterMetric.OrdersSum, counterPeriod);
			decimal notSentOrdersSum = counterContext.GetNotSentOrdersSum(counterPeriod);

			IOrderConditionContext orderConditionContext = counterContext as IOrderConditionContext;
			bool addCurrentOrder = orderConditionContext != null && !orderConditionContext.IsCurrentOrderClosed();

			decimal result = (addCurrentOrder ? orderConditionContext.SumAfterDiscount : decimal.Zero) + counterOrdersSum + notSentOrdersSum;
			
			// A zero mask turns logging off for every period. Otherwise the period is turned into
			// its mask bit and tested against the configured mask.
			if (counterContext.PeriodsToLogOrderSums != 0 &&
				(counterPeriod.ToCounterPeriodsMask() & counterContext.PeriodsToLogOrderSums) != 0)
			{
				// When info logging is off, IfInfo can be null. The ?. call then skips the whole
				// call, so neither string.Format runs.
				var logInfo = Log.IfInfo;
				// SumForPayment is written for diagnostics only and does not count toward the
				// total.
				logInfo?.Info(string.Format("GetOrderSum for guest {0}. counterOrdersSum: {1}, notSentOrdersSum: {2}, ", guestId, counterOrdersSum, notSentOrdersSum) +
					string.Format("addCurrentOrder: {0}, SumForPayment: {1}, SumAfterDiscount: {2}, total: {3}", addCurrentOrder, orderConditionContext?.SumForPayment, orderConditionContext?.SumAfterDiscount, result));
			}

			return result;
		}

		/// <summary>
		/// Uses the same three parts as GetOrdersSum, but an open current order adds 1. Example:
		/// stored 4, not sent 2, open order gives 7. The stored decimal counter is cast to int,
		/// which drops any fraction.
		/// </summary>
		public static int GetOrdersCount(this IChequeCounterContext counterContext, Guid guestId, CounterPeriod counterPeriod)
		{
			int counterOrdersCount = (int)counterContext.GetDecimalCounterValue(CounterParentEntityType.Guest, guestId, CounterMetric.OrdersCount, counterPeriod);
			int notSentOrdersCount = counterContext.GetNotSentOrdersCount(counterPeriod);

			IOrderConditionContext orderConditionContext = counterContext as IOrderConditionContext;
			bool addCurrentOrder = orderConditionContext != null && !orderConditionContext.IsCurrentOrderClosed();
			return (addCurrentOrder ? 1 : 0) + counterOrdersCount + notSentOrdersCount;
		}

		/// <summary>
		/// Maps each named OrderHistoryPeriod to the CounterPeriod of the same name. Any other
		/// value throws ArgumentOutOfRangeException.
		/// </summary>
		public static CounterPeriod ConvertToCounterPeriod(this OrderHistoryPeriod period)
		{
			CounterPeriod result;
			switch (period)
			{
				case OrderHistoryPeriod.All:
				{
					result = CounterPeriod.AllTime;
					break;
				}

				case OrderHistoryPeriod.Day:
				{
					result = CounterPeriod.Day;
					break;
				}
				case OrderHistoryPeriod.Week:
				{
					result = CounterPeriod.Week;
					break;
				}

				case OrderHistoryPeriod.Month:
				{
					result = CounterPeriod.Month;
					break;
				}

				case OrderHistoryPeriod.Quarter:
				{
					result = CounterPeriod.Quarter;
					break;
				}

				case OrderHistoryPeriod.Year:
				{
					result = CounterPeriod.Year;
					break;
				}

				case OrderHistoryPeriod.MonthBegin:
				{
					result = CounterPeriod.MonthBegin;
					break;
				}

				case OrderHistoryPeriod.Custom0:
				{
					result = CounterPeriod.Custom0;
					break;
				}

				case OrderHistoryPeriod.Custom1:
				{
					result = CounterPeriod.Custom1;
					break;
				}

				case OrderHistoryPeriod.Custom2:
				{
					result = CounterPeriod.Custom2;
					break;
				}

				case OrderHistoryPeriod.Custom3:
				{
					result = CounterPeriod.Custom3;
					break;
				}

				case OrderHistoryPeriod.Custom4:
				{
					result = CounterPeriod.Custom4;
					break;
				}

				default:
				{
					throw new ArgumentOutOfRangeException("period", period, null);
				}
			}

			return result;
		}


		/// <summary>
		/// The inverse of ConvertToCounterPeriod, with the same throwing default.
		/// </summary>
		public static OrderHistoryPeriod ConvertToHistoryPeriod(this CounterPeriod period)
		{
			OrderHistoryPeriod result;
			switch (period)
			{
				case CounterPeriod.AllTime:
				{
					result = OrderHistoryPeriod.All;
					break;
				}

				case CounterPeriod.Day:
				{
					result = OrderHistoryPeriod.Day;
					break;
				}

				case CounterPeriod.Week:
				{
					result = OrderHistoryPeriod.Week;
					break;
				}

				case CounterPeriod.Month:
				{
					result = OrderHistoryPeriod.Month;
					break;
				}

				case CounterPeriod.Quarter:
				{
					result = OrderHistoryPeriod.Quarter;
					break;
				}

				case CounterPeriod.Year:
				{
					result = OrderHistoryPeriod.Year;
					break;
				}

				case CounterPeriod.MonthBegin:
				{
					result = OrderHistoryPeriod.MonthBegin;
					break;
				}

				case CounterPeriod.Custom0:
				{
					result = OrderHistoryPeriod.Custom0;
					break;
				}

				case CounterPeriod.Custom1:
				{
					result = OrderHistoryPeriod.Custom1;
					break;
				}

				case CounterPeriod.Custom2:
				{
					result = OrderHistoryPeriod.Custom2;
					break;
				}

				case CounterPeriod.Custom3:
				{
					result = OrderHistoryPeriod.Custom3;
					break;
				}

				case CounterPeriod.Custom4:
				{
					result = OrderHistoryPeriod.Custom4;
					break;
				}

				default:
				{
					throw new ArgumentOutOfRangeException("period", period, null);
				}
			}

			return result;
		}

		public static bool IsCustomPeriod(this OrderHistoryPeriod period)
		{
			// Depends on Custom0 through Custom4 lying in ascending numeric order. Any value
			// between those bounds is treated as custom.
			return period >= OrderHistoryPeriod.Custom0 && period <= OrderHistoryPeriod.Custom4;
		}

		/// <summary>
		/// A static logger, created once when the type initializes, under the ILoyaltyContext type
		/// and the "LoyaltyEngine" name.
		/// </summary>
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ILoyaltyContext), "LoyaltyEngine");
	}
}
