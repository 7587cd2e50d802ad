namespace Quarimex.Pos.Contracts.Data.Deliveries
{
    /// <summary>
    /// Who brings the order to the guest.
    /// </summary>
    public enum DeliveryType
    {
        DeliveryByClient = 0,
        DeliveryByCourier = 1
    }
}
