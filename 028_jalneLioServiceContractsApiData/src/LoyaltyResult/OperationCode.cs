namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    /// <summary>
    /// Kind of a discount operation. No caller names a member, so none is declared.
    /// </summary>
    public enum OperationCode
    {
    }
}
