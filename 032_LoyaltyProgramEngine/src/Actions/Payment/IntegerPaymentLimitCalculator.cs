/*
 * Computes payment limits for wallets whose balance counts whole units, and builds each
 * count-and-sum result with PaymentLimit.CreateIntegerLimit. A balance or overdraft amount is
 * rounded to an int and then spread over the allowed order items by SimpleIntegerPaymentLimit,
 * which takes the most expensive items first. Time limits narrow an int cap through the day, week
 * and month counters. The nested applier does this: it reads the wallet's not-sent transactions
 * once per GetTimeLimit call and reads one counter per period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	internal sealed class IntegerPaymentLimitCalculator : IPaymentLimitCalculator
	{
		public PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit, int exchangeRate)
		{
			// Convert.ToInt32 rounds a fractional balance to the nearest integer, sending halves
			// to the even neighbour. It throws OverflowException outside the int range.
			var balance = Convert.ToInt32(userWallet.Balance);
			var balanceLimit = new SimplePaymentLimit.SimpleIntegerPaymentLimit(balance).ApplyOnItems(allowedProducts);
			// The sum and the count are each the smaller of the campaign limit and the
			// balance-based value. E.g. an mcLimit of count 10, sum 500 and a balance of 4 whose
			// distributed sum is 320 give count 4, sum 320.
			var sum = Math.Min(mcLimit.Sum, balanceLimit.Sum);
			var count = Math.Min(mcLimit.Count, balance);
			return PaymentLimit.CreateIntegerLimit(count, sum, allowedProducts);
		}

		public SimplePaymentLimit.ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo)
		{
			// The cap starts unbounded, so a period limit that is not set leaves it at
			// int.MaxValue.
			var currentLimit = int.MaxValue;
			var paymentLimitApplier = new PaymentLimitApplier(counterContext, balanceInfo.Id, counterContext.GetNotSentPayFromWalletTransactions(balanceInfo.Id));
			currentLimit = paymentLimitApplier.Apply(settings.DayLimit, jalneLio.Common.Enums.CounterPeriod.Day, currentLimit);
			// Once a period is exhausted, later periods cannot raise the cap, so their counter
			// lookups are skipped.
			if (currentLimit == 0)
				return SimplePaymentLimit.SimpleIntegerPaymentLimit.Zero;
			currentLimit = paymentLimitApplier.Apply(settings.WeekLimit, jalneLio.Common.Enums.CounterPeriod.Week, currentLimit);
			if (currentLimit == 0)
				return SimplePaymentLimit.SimpleIntegerPaymentLimit.Zero;
			currentLimit = paymentLimitApplier.Apply(settings.MonthLimit, jalneLio.Common.Enums.CounterPeriod.Month, currentLimit);
			// GetLimit maps 0 to the shared Zero and an untouched int.MaxValue to the shared Max.
			return SimplePaymentLimit.SimpleIntegerPaymentLimit.GetLimit(currentLimit);
		}

		public PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems, LoyaltyOrderItem[] allowedProducts)
		{
			var sumForPayment = orderItems.Sum(item => item.SumForPayment);

			// The count here is the number of order lines, not the total of their amounts.
			return PaymentLimit.CreateIntegerLimit(orderItems.Count, sumForPayment, allowedProducts);
		}

		public PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent)
		{
			// A null or zero percent returns the input limit unchanged. Any other value throws
			// InvalidOperationException.
			if (!paymentLimitPercent.HasValue || paymentLimitPercent.Value == decimal.Zero)
				return inputLimit;

			throw new InvalidOperationException($"Payment limit percent {paymentLimitPercent.Value} cannot be applied for integer wallet.");
		}

		public SimplePaymentLimit.ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo, ILog log)
		{
			var overdraftInt = Convert.ToInt32(overdraftAmount);
			// The offline-paid count is taken as an absolute value before subtraction. E.g.
			// overdraft 10 with count -3 leaves 7, and overdraft 2 with count 5 is clamped to 0.
			var payedOfflineCount = Math.Abs(paidOfflineInfo.Count);
			var overdraftLimitCount = Math.Max(overdraftInt - payedOfflineCount, 0);

			log.InfoFormat("Overdraft limit: already paid offline {0:D}, overdraft sum {1:D}.", payedOfflineCount, overdraftInt);

			return new SimplePaymentLimit.SimpleIntegerPaymentLimit(overdraftLimitCount);
		}

		/// <summary>
		/// Narrows a running int cap against one wallet's period counters. The not-sent transaction
		/// map is captured in the constructor and reused for each period.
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

			public int Apply(decimal? applyingLimit, jalneLio.Common.Enums.CounterPeriod period, int currentValue)
			{
				if (applyingLimit == null)
					return currentValue;

				// A fractional period limit is rounded to int the same way the balance is.
				var limit = Convert.ToInt32(applyingLimit);
				var notSentCount = notSentTransactions.TryGetValue(period, out var transactionsSum)
					? transactionsSum.Count
					: 0;

				// The int cast truncates the decimal counter value toward zero.
				var granted = (int) counterContext.GetDecimalCounterValue(CounterParentEntityType.UserWallet, userWalletId, jalneLio.Common.Enums.CounterMetric.PayFromWallet, period);
				// The remaining allowance is the period limit minus the counter value plus the
				// not-sent count, floored at zero. E.g. limit 5, counter 3 and not sent 1 give 3,
				// and a current cap of 2 stays 2.
				currentValue = Math.Min(limit - granted + notSentCount, currentValue);
				currentValue = Math.Max(currentValue, 0);

				return currentValue;
			}
		}
	}
}
