/*
 * Describes one line of an order: product id and name, amount, size, sum, comment, the guest it
 * belongs to, its modifiers and any combo link. It implements the same IDeliveryOrderItem
 * interface as DeliveryOrderItemModifier.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class DeliveryOrderItem : IDeliveryOrderItem
    {
        [DataMember(IsRequired = false, Name="id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = false, Name="orderItemId")]
        public Guid OrderItemId { get; set; }

        [DataMember(IsRequired = false, Name="code")]
        public string Code { get; set; }

        [DataMember(IsRequired = false, Name="name")]
        public string Name { get; set; }

        [DataMember(IsRequired = false, Name="category")]
        public string Category { get; set; }

        /// <summary>
        /// The only required member. A line without amount fails to deserialize, while a line
        /// without id just gets Guid.Empty.
        /// </summary>
        [DataMember(IsRequired = true, Name="amount")]
        public decimal Amount { get; set; }

        [DataMember(IsRequired = false, Name="size")]
        public string Size { get; set; }

        [DataMember(Name="modifiers")]
        public DeliveryOrderItemModifier[] Modifiers { get; set; }

        [DataMember(IsRequired = false, Name="sum")]
        public decimal Sum { get; set; }

        [DataMember(IsRequired = false, Name="comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Non-nullable, so an item with no guest carries Guid.Empty.
        /// </summary>
        [DataMember(IsRequired = false, Name="guestId")]
        public Guid GuestId { get; set; }

        [DataMember(IsRequired = false, Name="comboInformation")]
        public ComboItemInformation ComboInformation { get; set; }
    }
}
