namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    /// <summary>
    /// Kind of a mobile order item; members as in Quarimex.Pos.Contracts.Data.OrderItem.OrderItemType.
    /// </summary>
    public enum OrderItemType
    {
        ProductItem,
        CompoundComponent,
        Modifier,
        CommonModifier
    }
}
