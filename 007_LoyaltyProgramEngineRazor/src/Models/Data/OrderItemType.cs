namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Kind of an order line, as templates see it.
    /// </summary>
    public enum OrderItemType
    {
        ProductItem,
        CompoundComponent,
        Modifier,
        CommonModifier
    }
}
