/*
 * Which event counts as a guest's first activity: registration or first order.
 */
namespace LoyaltyProgramEngine.Context
{
    public enum GuestFirstActivityType
    {
        Registration = 0,
        FirstOrder
    }
}
