namespace LoyaltyProgramEngine.Context.Condition
{
    /// <summary>
    /// Marks a condition that needs no context (e.g. a timetable).
    /// </summary>
    public interface IContextlessCondition : ICondition
    {
    }
}
