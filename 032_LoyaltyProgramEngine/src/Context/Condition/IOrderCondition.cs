namespace LoyaltyProgramEngine.Context.Condition
{
    /// <summary>
    /// Marks a condition checked against the order.
    /// </summary>
    public interface IOrderCondition : ICondition
    {
    }
}
