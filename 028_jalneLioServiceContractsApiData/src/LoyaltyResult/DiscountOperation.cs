/*
 * Records one discount step: an operation code, the optional order item and position it targets,
 * the discount sum, an optional amount and a comment. ToString renders it on one line.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class DiscountOperation
    {
        public DiscountOperation(OperationCode code, Guid? orderItemId, Guid? positionId, decimal discountSum, decimal? amount, string comment)
        {
            Code = code;
            OrderItemId = orderItemId;
            PositionId = positionId;
            DiscountSum = discountSum;
            Amount = amount;
            Comment = comment;
        }

        [DataMember(Name = "code")]
        public OperationCode Code { get; private set; }

        [DataMember(Name = "orderItemId")]
        public Guid? OrderItemId { get; private set; }

        [DataMember(Name = "positionId")]
        public Guid? PositionId { get; private set; }

        [DataMember(Name = "discountSum")]
        public decimal DiscountSum { get; private set; }

        [DataMember(Name = "amount")]
        public decimal? Amount { get; private set; }

        [DataMember(Name = "comment")]
        public string Comment { get; private set; }

        /// <summary>
        /// The label uses the type name OperationCode, and OrderItemId and PositionId are left out.
        /// For example, Code c, DiscountSum 10, a null Amount and Comment x give OperationCode:c
        /// DiscountSum:10 Amount: Comment:x.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(OperationCode)}:{Code} {nameof(DiscountSum)}:{DiscountSum} {nameof(Amount)}:{Amount} {nameof(Comment)}:{Comment}";
        }
    }
}
