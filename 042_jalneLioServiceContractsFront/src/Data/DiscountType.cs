namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Kind of a discount in DiscountInfo. No caller names a member, so none is declared.
    /// </summary>
    public enum DiscountType
    {
    }
}
