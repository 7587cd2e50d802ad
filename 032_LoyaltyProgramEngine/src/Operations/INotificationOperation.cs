namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Marks an operation that sends a notification to the guest.
    /// </summary>
    public interface INotificationOperation
    {
    }
}
