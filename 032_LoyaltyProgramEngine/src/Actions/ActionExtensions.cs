using LoyaltyProgramEngine.Context.Action;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public static class ActionExtensions
    {
        /// <summary>
        /// True for an action whose discount the cashier sees on the screen: one that changes the
        /// sum of the order.
        /// </summary>
        public static bool CanDiscountActionBeDisplayOnCashierScreen(this IAction action)
        {
            return action.ChangesOrderSum;
        }
    }
}
