/*
 * Base for percent order discounts, holding the settings keys for the percent and the
 * applied-to-discounted-items flag.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseOrderPercentDiscountAction : BaseAction<OrderPercentDiscountActionSettings>
    {
        /// <summary>
        /// Protected internal, so this key is also visible to other code in the same assembly.
        /// </summary>
        protected internal const string DiscountPercentKey = "DiscountPercent";
        protected const string AppliedToDiscountedItemsKey = "AppliedToDiscountedItems";
    }
}
