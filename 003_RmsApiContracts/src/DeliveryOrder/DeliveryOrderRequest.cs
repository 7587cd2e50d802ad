/*
 * The concrete delivery order request: the shared request fields plus an optional customer and an
 * array of dynamic discounts.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.LoyaltyResult;
using RmsApi.Contracts.Orders;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryOrderRequest : BaseDeliveryOrderRequest
    {
        [DataMember(Name = "customer", IsRequired = false)]
        public Customer Customer { get; set; }

        [DataMember(IsRequired = false, Name="dynamicDiscounts")]
        public DynamicDiscount[] DynamicDiscounts { get; set; }
    }
}
