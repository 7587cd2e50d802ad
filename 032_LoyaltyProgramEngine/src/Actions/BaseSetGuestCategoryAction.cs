// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Binds the category-assignment actions to SetGuestCategorySettings.
    /// </summary>
    public abstract class BaseSetGuestCategoryAction : BaseAction<SetGuestCategorySettings>
    {
        /// <seealso cref="BaseAction{TSettings}"/>
        protected BaseSetGuestCategoryAction()
        {
        }
    }
}
