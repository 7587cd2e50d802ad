/*
 * Base for percent order increases, holding the settings keys for the percent and the
 * combine-with-discounts flag.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseOrderPercentIncreaseAction : BaseAction<OrderPercentIncreaseActionSettings>
    {
        protected internal const string IncreasePercentKey = "IncreasePercent";
        protected const string CombineWithDiscountsKey = "CombineWithDiscounts";
    }
}
