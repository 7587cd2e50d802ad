/*
 * Discount calculator variant that hands its base class the first of the item groups it is given,
 * which the parameter name describes as sorted ascending.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
	internal class ComboPriceCalculatorCheapestProductDiscountPercent : ComboPriceCalculatorOneProductDiscountPercent
	{
		public ComboPriceCalculatorCheapestProductDiscountPercent(
			IComboActionSettings settings,
			decimal minDenomination,
			int decimalPartLength)
			: base(
				settings,
				minDenomination,
				decimalPartLength)
		{
		}

		/// <summary>
		/// First throws InvalidOperationException when the sequence is empty.
		/// </summary>
		protected override IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems)
		{
			return sortedAscItems.First();
		}
	}
}
