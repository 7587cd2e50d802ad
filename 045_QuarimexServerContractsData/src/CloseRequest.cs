/*
 * Close request that carries the order, optional delivery data and a decimal sum for bonus.
 */
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Deliveries;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "closeRequest")]
    public sealed class CloseRequest
    {
        /// <summary>
        /// Заказ, расчитанный в rms
        /// </summary>
        [DataMember(Name = "order")]
        public Order Order { get; set; }

        /// <summary>
        /// Данные о доставке
        /// </summary>
        [DataMember(Name = "delivery", IsRequired = false)]
        public Delivery Delivery { get; set; }

        /// <summary>
        /// SumForBonus is a non-nullable decimal, so when the payload leaves it out it stays 0.
        /// </summary>
        [DataMember(Name = "sumForBonus")]
        public decimal SumForBonus { get; set; }
    }
}
