/*
 * Contract for a combo action. It exposes the combo's id, name, category and settings. It computes
 * a combo price from order items keyed by Guid. It also supplies a price calculator built from a
 * minimum denomination, a decimal part length and combo settings.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    public interface IComboAction
    {
        Guid Id { get; }
        IComboActionSettings Settings { get; }
        Guid? CategoryId { get; }
        string Name { get; }

        /// <summary>
        /// The size and price category id passed here are the same kinds of argument that
        /// IComboPriceCalculator.CheckAndGetPrices accepts.
        /// </summary>
        CalculateComboPriceResult CalculateComboPrice(
            Dictionary<Guid, OrderItem[]> toDictionary,
            decimal minDenomination, int decimalPartLength,
            bool performOrderUnitToItemsConversion, string requestComboSize, Guid? priceCategoryId
        );

        IComboPriceCalculator GetPriceCalculator(decimal minDenomination, int decimalPartLength,
            IComboActionSettings comboSettings);
    }
}
