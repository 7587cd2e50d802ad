using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// Courier assigned to a delivery order. Id and name, like the other reference infos of an order.
    /// </summary>
    [DataContract]
    public class OrderCourierInfo
    {
        [DataMember(IsRequired = false, Name="id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = false, Name="name")]
        public string Name { get; set; }
    }
}
