/*
 * Request to reset one order, identified only by its order id, with value equality so that two
 * resets of the same order compare and hash alike.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "resetRequest")]
    public sealed class ResetRequest : IOrderDependentPosCacheRequest
    {
        public ResetRequest(Guid orderId)
        {
            OrderId = orderId;
        }

        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        private bool Equals(ResetRequest other)
        {
            return OrderId.Equals(other.OrderId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is ResetRequest && Equals((ResetRequest)obj);
        }

        public override int GetHashCode()
        {
            // The hash is just the order id's hash, matching Equals, which compares nothing else.
            unchecked { return OrderId.GetHashCode(); }
        }

        /// <summary>
        /// Routes through object.Equals, which returns true for two nulls and false when just one
        /// side is null, before calling the override.
        /// </summary>
        public static bool operator ==(ResetRequest left, ResetRequest right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ResetRequest left, ResetRequest right)
        {
            return !Equals(left, right);
        }
    }
}
