namespace LoyaltyProgramEngine.Context.Condition
{
    /// <summary>
    /// Marks a condition checked even after another condition of its binding failed.
    /// </summary>
    public interface IAlwaysCheckableCondition : ICondition
    {
    }
}
