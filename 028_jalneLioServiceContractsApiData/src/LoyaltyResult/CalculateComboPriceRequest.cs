/*
 * Request to price a combo from the delivery-order items that fill it.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliveryOrder;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CalculateComboPriceRequest
    {
        /// <summary>
        /// Private, so instances made from code must pass through the null check below.
        /// </summary>
        private CalculateComboPriceRequest() { }

        public CalculateComboPriceRequest(DeliveryOrderItem[] items)
        {
            Items = items ?? throw new ArgumentNullException(nameof(items));
        }

        [DataMember(Name = "items")]
        public DeliveryOrderItem[] Items { get; set; }
    }
}
