/*
 * Kinds of price adjustment. DiscountPercentage is 1 and the others follow as 2 to 4, so no member
 * has the value 0.
 */
namespace LoyaltyProgramEngine.Actions
{
    public enum SpecialPriceType
    {
        DiscountPercentage = 1,
        DiscountSum,
        FixedPrice,
        WithoutDiscount
    }
}
