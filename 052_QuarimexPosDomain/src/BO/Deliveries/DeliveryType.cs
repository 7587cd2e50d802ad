namespace Quarimex.Pos.Domain.BO.Deliveries
{
    /// <summary>
    /// Тип доставки заказа
    /// </summary>
    public enum DeliveryType
    {
        /// <summary>
        /// Доставка
        /// </summary>
        Delivery = 0,

        /// <summary>
        /// Самовывоз
        /// </summary>
        SelfPickup = 1,

        /// <summary>
        /// Обычный
        /// </summary>
        Common = 2
    }
}
