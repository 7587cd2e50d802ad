namespace LoyaltyProgramEngine.Context.Condition
{
    /// <summary>
    /// Marks a condition checked against the guest's counters.
    /// </summary>
    public interface IGuestCounterCondition : ICondition
    {
    }
}
