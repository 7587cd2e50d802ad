/*
 * Carries an abort request for one order, identified only by its OrderId, and gives it value
 * equality: two requests with the same OrderId are equal and hash alike, whichever instances hold
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "abortRequest")]
    public sealed class AbortRequest : IOrderDependentPosCacheRequest
    {
        public AbortRequest(Guid orderId)
        {
            OrderId = orderId;
        }

        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        private bool Equals(AbortRequest other)
        {
            return OrderId.Equals(other.OrderId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is AbortRequest && Equals((AbortRequest)obj);
        }

        public override int GetHashCode()
        {
            return OrderId.GetHashCode();
        }

        /// <summary>
        /// Static object.Equals returns true for the same reference or two nulls and false when
        /// only one side is null, all before it calls the override, so == and != need no null
        /// checks of their own.
        /// </summary>
        public static bool operator ==(AbortRequest left, AbortRequest right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AbortRequest left, AbortRequest right)
        {
            return !Equals(left, right);
        }
    }
}
