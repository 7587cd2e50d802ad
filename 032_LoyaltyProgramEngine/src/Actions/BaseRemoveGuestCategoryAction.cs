// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Binds the category-removal actions to RemoveGuestCategorySettings.
    /// </summary>
    public abstract class BaseRemoveGuestCategoryAction : BaseAction<RemoveGuestCategorySettings>
    {
        /// <seealso cref="BaseAction{TSettings}"/>
        protected BaseRemoveGuestCategoryAction()
        {
        }
    }
}
