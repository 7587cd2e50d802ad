/*
 * Transaction that records a coupon being activated within an order; it sets the inherited OrderId
 * and declares CouponId itself.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CouponActivationTransaction : Transaction
    {
        /// <summary>
        /// Always sets both ids; CouponId is null only on instances made by the parameterless
        /// constructor.
        /// </summary>
        public CouponActivationTransaction(
            Guid id,
            Guid orderId,
            Guid couponId,
            DateTimeOffset createdOn)
            : base(id, createdOn)
        {
            this.OrderId = orderId;
            this.CouponId = couponId;
        }

        public CouponActivationTransaction()
        {
        }

        /// <summary>
        /// Идентификатор купона.
        /// </summary>
        [DataMember(Name = "couponId")]
        public Guid? CouponId { get; set; }
    }
}
