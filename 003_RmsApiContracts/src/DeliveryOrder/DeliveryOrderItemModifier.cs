/*
 * Describes a modifier attached to an order item. It carries many of the same fields as
 * DeliveryOrderItem, implements the same interface, and adds the group it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryOrderItemModifier : IDeliveryOrderItem
    {
        /// <summary>
        /// Unlike on the item, id is required here, together with amount.
        /// </summary>
        [DataMember(IsRequired = true, Name="id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = false, Name="orderItemId")]
        public Guid OrderItemId { get; set; }

        [DataMember(IsRequired = false, Name="name")]
        public string Name { get; set; }

        [DataMember(IsRequired = true, Name="amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a GroupId of Guid.Empty is left out when serializing.
        /// Reading a payload without groupId gives Guid.Empty again, so the value survives a round
        /// trip.
        /// </summary>
        [DataMember(IsRequired = false, Name="groupId", EmitDefaultValue = false)]
        public Guid GroupId { get; set; }

        [DataMember(IsRequired = false, Name="groupName")]
        public string GroupName { get; set; }

        [DataMember(IsRequired = false, Name="size")]
        public string Size { get; set; }

        [DataMember(IsRequired = false, Name="comboInformation")]
        public ComboItemInformation ComboInformation { get; set; }

        [DataMember(IsRequired = false, Name="sum")]
        public decimal Sum { get; set; }

        [DataMember(IsRequired = false, Name="code")]
        public string Code { get; set; }

        [DataMember(IsRequired = false, Name="category")]
        public string Category { get; set; }
    }
}
