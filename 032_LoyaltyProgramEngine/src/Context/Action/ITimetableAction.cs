namespace LoyaltyProgramEngine.Context.Action
{
    /// <summary>
    /// Marks an action that may also run on a schedule, outside of an order.
    /// </summary>
    public interface ITimetableAction : IAction
    {
    }
}
