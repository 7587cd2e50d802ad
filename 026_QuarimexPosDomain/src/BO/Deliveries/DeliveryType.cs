namespace Quarimex.Pos.Domain.BO.Deliveries
{
    /// <summary>
    /// Implicit values from zero.
    /// </summary>
    public enum DeliveryType
    {
        /// <summary>
        /// Доставка.
        /// </summary>
        Delivery,

        /// <summary>
        /// Самовывоз.
        /// </summary>
        SelfPickup,

        /// <summary>
        /// Банкет.
        /// </summary>
        Common
    }
}
