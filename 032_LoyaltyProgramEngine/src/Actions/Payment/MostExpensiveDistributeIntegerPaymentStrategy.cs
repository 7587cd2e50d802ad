/*
 * Converts between whole units and money for a set of order items, taking the highest price per
 * unit first. GetLimit turns a unit budget into a count and a sum. GetAmountByPaySum turns a money
 * sum into the number of units needed to cover it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	public sealed class MostExpensiveDistributeIntegerPaymentStrategy : IDistributeIntegerPaymentStrategy
	{
		public PaymentLimit GetLimit(int totalAmount, ICollection<LoyaltyOrderItem> items)
		{
			var actualTotalAmount = 0;
			decimal actualTotalSum = default(decimal);
			// Items are visited by SumForPayment per Amount, highest first. The loop stops at the
			// first item whose UnitsPrice exceeds the remaining budget.
			foreach (var loyaltyOrderItem in items.OrderByDescending(item => item.SumForPayment / item.Amount))
			{
				if (totalAmount < loyaltyOrderItem.UnitsPrice)
					break;

				// Each item yields either all of its Amount times UnitsPrice units or the
				// remaining budget, and its sum is prorated when only part is taken. E.g. with a
				// budget of 5, an item of 2 units and sum 100 gives 2 and 100; the next item of 4
				// units and sum 80 gives 3 and 60; the total is 5 units and 160.
				var currentLimit = Convert.ToInt32(loyaltyOrderItem.Amount * loyaltyOrderItem.UnitsPrice) <= totalAmount
					? Convert.ToInt32(loyaltyOrderItem.Amount * loyaltyOrderItem.UnitsPrice)
					: totalAmount;

				var isWhole = currentLimit == loyaltyOrderItem.Amount * loyaltyOrderItem.UnitsPrice;
				actualTotalSum += isWhole
					? loyaltyOrderItem.SumForPayment
					: loyaltyOrderItem.SumForPayment * currentLimit / (loyaltyOrderItem.Amount * loyaltyOrderItem.UnitsPrice);
				actualTotalAmount += currentLimit;
				totalAmount -= currentLimit;
			}

			return PaymentLimit.CreateIntegerLimit(actualTotalAmount, actualTotalSum, items);
		}


		public int GetAmountByPaySum(IEnumerable<LoyaltyOrderItem> items, decimal paySum)
		{
			decimal actualTotalSum = paySum;
			var actualTotalAmount = 0;
			// Items are ordered by SumForDiscounts per unit, highest first. A fully covered item
			// contributes all its units; otherwise the remaining sum is divided by the unit price
			// and rounded up. E.g. for a pay sum of 150, an item of 100 over 2 units takes 2 and
			// leaves 50; an item of 90 over 3 units (30 each) takes ceil(50/30)=2, the remainder
			// turns negative, and the result is 4.
			foreach (var loyaltyOrderItem in items.OrderByDescending(item => item.SumForDiscounts / (item.Amount * item.UnitsPrice)))
			{
				var priceForOne = loyaltyOrderItem.SumForDiscounts / (loyaltyOrderItem.Amount * loyaltyOrderItem.UnitsPrice);

				var currentLimit = loyaltyOrderItem.SumForDiscounts <= actualTotalSum
					? Convert.ToInt32(loyaltyOrderItem.Amount * loyaltyOrderItem.UnitsPrice)
					: Convert.ToInt32(Math.Ceiling(actualTotalSum / priceForOne));

				actualTotalAmount += currentLimit;
				actualTotalSum -= currentLimit * priceForOne;
				if (actualTotalSum <= 0)
					break;
			}

			return actualTotalAmount;
		}
	}
}
