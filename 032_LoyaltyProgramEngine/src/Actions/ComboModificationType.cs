/*
 * Enumerations choosing how a combo's price is modified, and how a combo product entry matches
 * items: by category, group or product, or by excluding one of these.
 */
namespace LoyaltyProgramEngine.Actions
{
    public enum ComboPriceModificationType
    {
        /// <summary>
        /// FixedPrice is explicitly 0, and the following members take the consecutive values 1 to
        /// 5.
        /// </summary>
        FixedPrice = 0,

        FixedPositionPrice,

        CheapestProductDiscountPercent,

        MostExpensiveProductDiscountPercent,

        DiscountPercent,

        FixedCustomPositionPrice
    }

    public enum ComboProductType
    {
        Category = 0,

        Group,

        Product,

        ExceptCategory,

        ExceptGroup,

        ExceptProduct
    }
}
