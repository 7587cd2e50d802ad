namespace RmsApi.Contracts.Orders
{
    /// <summary>
    /// Outcome of checking a delivery order for automatic assignment. No caller names a member,
    /// so none is declared.
    /// </summary>
    public enum CheckDeliveryAutoAssignResult
    {
    }
}
