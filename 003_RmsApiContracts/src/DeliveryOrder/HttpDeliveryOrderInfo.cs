/*
 * Carries the same order fields as DeliveryOrderInfo, but its customer key holds an HttpCustomer
 * instead of a Customer.
 */
using System.Runtime.Serialization;
using RmsApi.Contracts.Orders;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class HttpDeliveryOrderInfo : BaseDeliveryOrderInfo
    {
        [DataMember(IsRequired = false, Name="customer")]
        public HttpCustomer Customer { get; set; }
    }
}
