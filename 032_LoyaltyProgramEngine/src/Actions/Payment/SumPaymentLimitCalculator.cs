/*
 * Computes payment limits for wallets whose balance is a money sum, and builds each result as a
 * simple sum limit over the given items. The balance is scaled by the exchange rate and capped by
 * the campaign limit. Time limits narrow a decimal cap through the day, week and month counters by
 * way of the nested applier. Overdraft limits subtract offline payments, and the percent cap takes
 * a share of the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	internal sealed class SumPaymentLimitCalculator : IPaymentLimitCalculator
	{
		public PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit, int exchangeRate)
		{
			// Rates of 1 or more divide the balance; smaller rates leave it as is. E.g. balance
			// 500, rate 10 and campaign sum 30 give 30, and a negative balance is clamped to 0.
			var balance = exchangeRate >= 1 ? userWallet.Balance / exchangeRate : userWallet.Balance;
			var sum = Math.Max(Math.Min(mcLimit.Sum, balance), decimal.Zero);

			return PaymentLimit.CreateSimpleLimit(sum, allowedProducts);
		}

		public SimplePaymentLimit.ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo)
		{
			// The cap starts at int.MaxValue as a decimal, so GetLimit can recognise an untouched
			// cap and return Max.
			var currentLimit = (decimal) int.MaxValue;
			// Certificate balances skip every period counter and get an unbounded limit.
			if (balanceInfo.BalanceSourceType == BalanceSourceType.Certificate)
			{
				return new SimplePaymentLimit.SimpleSumPaymentLimit(currentLimit);
			}

			var paymentLimitApplier = new PaymentLimitApplier(counterContext, balanceInfo.Id, counterContext.GetNotSentPayFromWalletTransactions(balanceInfo.Id));
			currentLimit = paymentLimitApplier.Apply(settings.DayLimit, jalneLio.Common.Enums.CounterPeriod.Day, currentLimit);
			// An exhausted period ends the check early with the shared Zero limit.
			if (currentLimit == decimal.Zero)
				return SimplePaymentLimit.SimpleSumPaymentLimit.Zero;
			currentLimit = paymentLimitApplier.Apply(settings.WeekLimit, jalneLio.Common.Enums.CounterPeriod.Week, currentLimit);
			if (currentLimit == decimal.Zero)
				return SimplePaymentLimit.SimpleSumPaymentLimit.Zero;
			currentLimit = paymentLimitApplier.Apply(settings.MonthLimit, jalneLio.Common.Enums.CounterPeriod.Month, currentLimit);
			return SimplePaymentLimit.SimpleSumPaymentLimit.GetLimit(currentLimit);
		}

		public PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems, LoyaltyOrderItem[] allowedProducts)
		{
			var sumForPayment = orderItems.Sum(item => item.SumForPayment);

			return PaymentLimit.CreateSimpleLimit(sumForPayment, allowedProducts);
		}

		public PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent)
		{
			// Only null leaves the limit unchanged; a percent of 0 yields a zero limit.
			if(!paymentLimitPercent.HasValue) return inputLimit;

			// E.g. items totalling 200 at 25 percent give 50, so an input limit of 80 becomes 50
			// and one of 30 stays 30.
			var limitPercentSum = orderItems.Sum(i => i.SumForPayment) * (paymentLimitPercent.Value / 100);

			return PaymentLimit.CreateSimpleLimit(Math.Min(inputLimit.Sum, limitPercentSum), orderItems);
		}

		public SimplePaymentLimit.ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo,
			ILog log)
		{
			// E.g. an overdraft of 100 with offline payments of -40 leaves 60. Offline payments
			// above the overdraft clamp the result to 0.
			var paidOfflineSum = Math.Abs(paidOfflineInfo.Sum);
			var overdraftBalanceLimit = Math.Max(overdraftAmount - paidOfflineSum, decimal.Zero);

			log.InfoFormat("Overdraft limit: already paid offline {0:N2}, overdraft sum {1:N2}.", paidOfflineSum, overdraftAmount);

			return new SimplePaymentLimit.SimpleSumPaymentLimit(overdraftBalanceLimit);
		}

		/// <summary>
		/// Decimal counterpart of the integer applier: each call narrows the running cap to one
		/// period's remaining allowance.
		/// </summary>
		private class PaymentLimitApplier
		{
			private readonly ICounterContext counterContext;
			private readonly Guid userWalletId;
			private readonly IDictionary<jalneLio.Common.Enums.CounterPeriod, TransactionsSumInfo> notSentTransactions;

			public PaymentLimitApplier(ICounterContext counterContext, Guid userWalletId, IDictionary<jalneLio.Common.Enums.CounterPeriod, TransactionsSumInfo> notSentTransactions)
			{
				this.counterContext = counterContext;
				this.userWalletId = userWalletId;
				this.notSentTransactions = notSentTransactions;
			}

			public decimal Apply(decimal? applyingLimit, jalneLio.Common.Enums.CounterPeriod period, decimal currentValue)
			{
				if (applyingLimit == null)
					return currentValue;

				var limit = applyingLimit.Value;
				var notSentSum = notSentTransactions.TryGetValue(period, out var transactionsSum)
					? transactionsSum.Sum
					: decimal.Zero;

				var granted = counterContext.GetDecimalCounterValue(CounterParentEntityType.UserWallet, userWalletId, jalneLio.Common.Enums.CounterMetric.PayFromWallet, period);
				// The remaining allowance is the limit minus the counter value plus the not-sent
				// sum, floored at zero. E.g. limit 1000, counter 700 and not sent 50 give 350.
				currentValue = Math.Min(limit - granted + notSentSum, currentValue);
				currentValue = Math.Max(currentValue, decimal.Zero);

				return currentValue;
			}
		}
	}
}
