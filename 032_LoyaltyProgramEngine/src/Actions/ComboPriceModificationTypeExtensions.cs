/*
 * Maps each combo price modification type to a name string.
 */
using System.Diagnostics.CodeAnalysis;

namespace LoyaltyProgramEngine.Actions
{
    [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
    public static class ComboPriceModificationTypeExtensions
    {
        public static string ToName(this ComboPriceModificationType type)
        {
            // Each listed member returns text identical to its enum name, so for those members the
            // result matches ToString. Any other value falls back to ToString, which gives the
            // value's number as text when the enum does not name it.
            switch (type)
            {
                case ComboPriceModificationType.FixedPrice:
                    return "FixedPrice";
                case ComboPriceModificationType.FixedPositionPrice:
                    return "FixedPositionPrice";
                case ComboPriceModificationType.CheapestProductDiscountPercent:
                    return "CheapestProductDiscountPercent";
                case ComboPriceModificationType.MostExpensiveProductDiscountPercent:
                    return "MostExpensiveProductDiscountPercent";
                case ComboPriceModificationType.DiscountPercent:
                    return "DiscountPercent";
                case ComboPriceModificationType.FixedCustomPositionPrice:
                    return "FixedCustomPositionPrice";
                default:
                    return type.ToString();
            }
        }
    }
}
