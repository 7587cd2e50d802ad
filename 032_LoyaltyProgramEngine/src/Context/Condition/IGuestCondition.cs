namespace LoyaltyProgramEngine.Context.Condition
{
    /// <summary>
    /// Marks a condition checked against the guest.
    /// </summary>
    public interface IGuestCondition : ICondition
    {
    }
}
