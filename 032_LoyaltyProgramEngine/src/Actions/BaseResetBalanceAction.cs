// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary> Действие списания бонусов со счета у гостя </summary>
    public abstract class BaseResetBalanceAction : BaseAction<ResetBalanceSettings>
    {
        /// <seealso cref="BaseAction{TSettings}"/>
        protected BaseResetBalanceAction()
        {
        }
    }
}
