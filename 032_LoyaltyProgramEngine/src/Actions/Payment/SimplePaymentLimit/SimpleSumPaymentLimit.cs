/*
 * Money payment limit that, applied to order items, caps their total SumForPayment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit
{
	internal class SimpleSumPaymentLimit : ISimplePaymentLimit
	{
		public SimpleSumPaymentLimit(decimal sum)
		{
			this.Sum = sum;
		}

		public decimal Sum { get; }

		public static readonly SimpleSumPaymentLimit Zero = new SimpleSumPaymentLimit(decimal.Zero);

		/// <summary>
		/// Max holds int.MaxValue as a decimal, which is the value GetLimit compares against to
		/// return this shared instance.
		/// </summary>
		public static readonly SimpleSumPaymentLimit Max = new SimpleSumPaymentLimit(int.MaxValue);

		public override string ToString()
		{
			return Sum.ToString("N2");
		}

		public PaymentLimit ApplyOnItems(ICollection<LoyaltyOrderItem> allowedItems)
		{
			var allowedProductsSum = allowedItems.Sum(item => item.SumForPayment);

			// E.g. items totalling 120 with a limit of 50 give 50, while a limit of 200 gives 120.
			return PaymentLimit.CreateSimpleLimit(Math.Min(allowedProductsSum, Sum), allowedItems);
		}

		public static SimpleSumPaymentLimit GetLimit(decimal sum)
		{
			return sum <= 0 ? Zero : sum == int.MaxValue ? Max : new SimpleSumPaymentLimit(sum);
		}
	}
}
