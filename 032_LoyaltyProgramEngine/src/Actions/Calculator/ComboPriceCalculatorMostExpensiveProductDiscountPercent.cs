/*
 * Discount calculator variant that hands its base class the last of the item groups it is given,
 * which the parameter name describes as sorted ascending.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    internal class ComboPriceCalculatorMostExpensiveProductDiscountPercent : ComboPriceCalculatorOneProductDiscountPercent
    {
        public ComboPriceCalculatorMostExpensiveProductDiscountPercent(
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
        /// Last throws InvalidOperationException when the sequence is empty, just as First does in
        /// the cheapest-product variant.
        /// </summary>
        protected override IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems)
        {
            return sortedAscItems.Last();
        }
    }
}
