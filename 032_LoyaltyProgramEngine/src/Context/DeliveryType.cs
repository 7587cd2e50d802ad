namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Определяет тип доставки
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
        /// Обычный заказ
        /// </summary>
        Common = 2
    }
}
