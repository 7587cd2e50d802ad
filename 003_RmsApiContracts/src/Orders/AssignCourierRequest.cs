/*
 * Request contract pairing a courier Guid with an order Guid; both members are marked required.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class AssignCourierRequest
    {
        [DataMember(Name = "courierId", IsRequired = true)]
        public Guid CourierId { get; set; }

        [DataMember(Name = "orderId", IsRequired = true)]
        public Guid OrderId { get; set; }
    }
}
