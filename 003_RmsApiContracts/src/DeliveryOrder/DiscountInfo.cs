/*
 * One discount applied to an order: a required card type id, an optional slip, and a sum that
 * defaults to 0 when absent. The same three fields also appear inline on DeliveryOrder, where the
 * type id is nullable.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class DiscountInfo
    {
        [DataMember(IsRequired = true, Name="discountCardTypeId")]
        public Guid DiscountCardTypeId { get; set; }

        [DataMember(IsRequired = false, Name="discountCardSlip")]
        public string DiscountCardSlip { get; set; }

        [DataMember(IsRequired = false, Name="discountOrIncreaseSum")]
        public decimal DiscountOrIncreaseSum { get; set; }
    }
}
