/*
 * Transaction that records a coupon being deactivated within an order; OrderId is inherited and
 * CouponId is declared here.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CouponDeactivationTransaction : Transaction
    {
        /// <summary>
        /// Sets both ids; CouponId is nullable but is only left empty by the parameterless
        /// constructor.
        /// </summary>
        public CouponDeactivationTransaction(
            Guid id,  
            Guid orderId, 
            Guid couponId,
            DateTimeOffset createdOn)
            : base(id, createdOn)
        {
            this.OrderId = orderId;
            this.CouponId = couponId;
        }

        public CouponDeactivationTransaction()
        {
        }

        /// <summary>
        /// Идентификатор купона.
        /// </summary>
        [DataMember(Name = "couponId")]
        public Guid? CouponId { get; set; }
    }
}
