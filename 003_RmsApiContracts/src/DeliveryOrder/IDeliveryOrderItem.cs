namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// An item or a modifier of a delivery order.
    /// </summary>
    public interface IDeliveryOrderItem
    {
    }
}
