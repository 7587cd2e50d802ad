/*
 * Pairs auth data with an order id and exposes the order id again as RequestId; equality and hash
 * cover only AuthData and OrderId.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "authorizeRequest")]
	public class AuthorizeRequest : IOrderDependentPosCacheRequest, IPosCachedRequest, IAuthRequest
	{
		public AuthorizeRequest(AuthData authData, Guid orderId)
		{
			AuthData = authData;
			OrderId = orderId;
		}

		[DataMember(Name = "authData")]
		public AuthData AuthData { get; set; }

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

        /// <summary>
        /// IsMobile is optional on the wire and left out of Equals and GetHashCode, so two requests
        /// that differ only in it are equal.
        /// </summary>
        [DataMember(Name = "isMobile", IsRequired = false)]
        public bool IsMobile { get; set; }
        
        public Guid RequestId => OrderId;

		protected bool Equals(AuthorizeRequest other)
		{
			return Equals(AuthData, other.AuthData) && OrderId.Equals(other.OrderId);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The runtime types must match exactly, so an instance of a derived type never equals
			// a base instance.
			if (obj.GetType() != GetType())
				return false;
			return Equals((AuthorizeRequest) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = (AuthData != null ? AuthData.GetHashCode() : 0);
				hash = (hash * 397) ^ OrderId.GetHashCode();
				return hash;
			}
		}
	}
}
