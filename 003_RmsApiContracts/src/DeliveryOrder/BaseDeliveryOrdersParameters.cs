using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// Filter for listing orders by terminal and by a date range.
    /// </summary>
    [DataContract]
    public abstract class BaseDeliveryOrdersParameters
    {
        /// <summary>
        /// A string id, unlike the Guid used in requests. Null means no terminal filter is sent.
        /// </summary>
        [DataMember(IsRequired = false, Name = "deliveryTerminalId")]
        public string DeliveryTerminalId { get; set; }

        /// <summary>
        /// Дата с которой забираются заказы
        /// </summary>
        [DataMember(IsRequired = true, Name="dateFrom")]
        public string DateFrom { get; set; }

        /// <summary>
        /// Дата по которую забираются заказы
        /// </summary>
        [DataMember(IsRequired = true, Name="dateTo")]
        public string DateTo { get; set; }
    }
}
