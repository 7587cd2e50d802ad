/*
 * Abstract base that fixes the settings type to AdditionalBonusFixedSumSettings.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract partial class BaseAdditionalBonusFixedSumAction : BaseAction<AdditionalBonusFixedSumSettings>
    {
        protected BaseAdditionalBonusFixedSumAction()
        {
        }
    }
}
