using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Orders
{
    /// <summary>
    /// Service item the delivery zone adds to an order, with its name and price effect.
    /// </summary>
    [DataContract]
    public class DeliveryServiceProductInfo
    {
        /// <summary>
        /// Идентификатор сервисной номенклатуры
        /// </summary>
        [DataMember(Name = "productId", IsRequired = true)]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Сумма, на которую изменится стоимость каждого блюда заказа, при
        /// добавлении в заказ соответствующей услуги зоны доставки
        /// </summary>
        [DataMember(Name = "productSum", IsRequired = true)]
        public decimal ProductSum { get; set; }

        /// <summary>
        /// Название сервисной номенклатуры
        /// </summary>
        [DataMember(Name = "productName", IsRequired = true)]
        public string ProductName { get; set; }
    }
}
