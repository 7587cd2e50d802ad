/*
 * Empty base that binds BaseAction to fixed-sum order increase settings.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseOrderFixedSumIncreaseAction : BaseAction<OrderFixedSumIncreaseActionSettings>
    {
    }
}
