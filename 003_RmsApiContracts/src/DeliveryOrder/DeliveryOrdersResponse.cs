/*
 * Wraps the orders found. The deliveryOrders key is required, so a payload without it fails to
 * read, but an empty list is accepted.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryOrdersResponse
    {
        [DataMember(IsRequired = true, Name = "deliveryOrders")]
        public List<DeliveryOrderInfo> DeliveryOrders { get; set; }
    }
}
