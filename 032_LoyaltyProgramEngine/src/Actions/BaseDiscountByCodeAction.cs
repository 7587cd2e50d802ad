/*
 * Base for discount-by-code actions, defining the settings key for the discount code.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseDiscountByCodeAction : BaseAction<DiscountByCodeActionSettings>
    {
        protected static readonly string DiscountCodeKey = "DiscountCode";
    }
}
