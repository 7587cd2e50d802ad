/*
 * Empty base that binds BaseAction to fixed-sum order discount settings.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseOrderFixedSumDiscountAction : BaseAction<OrderFixedSumDiscountActionSettings>
    {
    }
}
