/*
 * Request to refund one transaction of an order. Its cache request id is the order id alone, while
 * equality and hashing use both the order id and the transaction id.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "refundRequest")]
    public sealed class RefundRequest : IPosCachedRequest, IOrderDependentPosCacheRequest
    {
        public RefundRequest(Guid orderId, Guid transactionId)
        {
            OrderId = orderId;
            TransactionId = transactionId;
        }

        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        [DataMember(Name = "transactionId")]
        public Guid TransactionId { get; set; }

        /// <summary>
        /// Two refunds of different transactions in the same order report the same RequestId, even
        /// though Equals tells them apart.
        /// </summary>
        Guid IPosCachedRequest.RequestId
        {
            get { return OrderId; }
        }

        private bool Equals(RefundRequest other)
        {
            return OrderId.Equals(other.OrderId)
                && TransactionId.Equals(other.TransactionId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is RefundRequest && Equals((RefundRequest)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps swapped ids from cancelling out: hashes
                // 1 and 2 give 397 ^ 2 = 399, while 2 and 1 give 794 ^ 1 = 795.
                return (OrderId.GetHashCode() * 397) ^ TransactionId.GetHashCode();
            }
        }

        public static bool operator ==(RefundRequest left, RefundRequest right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(RefundRequest left, RefundRequest right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return string.Format("OrderId:{0}, TransactionId:{1}", OrderId, TransactionId);
        }
    }
}
