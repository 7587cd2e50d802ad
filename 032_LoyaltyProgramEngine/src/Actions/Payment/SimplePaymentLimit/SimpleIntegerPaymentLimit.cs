/*
 * Whole-unit payment limit that, applied to order items, is spread over them by
 * MostExpensiveDistributeIntegerPaymentStrategy.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit
{
	internal class SimpleIntegerPaymentLimit : ISimplePaymentLimit
	{
		public SimpleIntegerPaymentLimit(int count)
		{
			this.Count = count;
		}

		public int Count { get; }

		public static readonly SimpleIntegerPaymentLimit Zero = new SimpleIntegerPaymentLimit(0);

		public static readonly SimpleIntegerPaymentLimit Max = new SimpleIntegerPaymentLimit(int.MaxValue);

		public override string ToString()
		{
			return Count.ToString("D");
		}

		public PaymentLimit ApplyOnItems(ICollection<LoyaltyOrderItem> allowedItems)
		{
			var paymentStrategy = new MostExpensiveDistributeIntegerPaymentStrategy();
			return paymentStrategy.GetLimit(Count, allowedItems);
		}

		public static SimpleIntegerPaymentLimit GetLimit(int count)
		{
			// Non-positive counts collapse to the shared Zero and int.MaxValue to the shared Max.
			// E.g. -3 gives Zero, and 7 gives a new limit of 7.
			return count <= 0 ? Zero : count == int.MaxValue ? Max : new SimpleIntegerPaymentLimit(count);
		}
	}
}
