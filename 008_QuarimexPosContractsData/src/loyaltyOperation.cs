/*
 * One loyalty operation on an order item: its code, discount sum, optional amount and comment.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "loyaltyOperation")]
    public sealed class LoyaltyOperation
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "orderItemId")]
        public Guid? OrderItemId { get; set; }

        /// <summary>
        /// Still serialized despite Obsolete, which only warns at compile time.
        /// </summary>
        [DataMember(Name = "productCode")]
        [Obsolete("Теперь скидка выдается по OrderItemId")]
        public string ProductCode { get; set; }

        [DataMember(Name = "productName")]
        [Obsolete("Теперь скидка выдается по OrderItemId")]
        public string ProductName { get; set; }

        [DataMember(Name = "discountSum")]
        public decimal DiscountSum { get; set; }
        [DataMember(Name = "amount")]
        public decimal? Amount { get; set; }

        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Prints the obsolete product fields but leaves out OrderItemId and Amount.
        /// </summary>
        public override string ToString() => $"OperationCode:{Code} ProductCode:{ProductCode} ProductName:{ProductName} DiscountSum:{DiscountSum} Comment:{Comment}";
    }
}
