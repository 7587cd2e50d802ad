/*
 * Links a certificate number to an order, with value equality over both fields.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "bindCertificateRequest")]
	public class BindCertificateRequest : IOrderDependentPosCacheRequest
	{
		public BindCertificateRequest(Guid orderId, string certificateNumber)
		{
			OrderId = orderId;
			CertificateNumber = certificateNumber;
		}

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		[DataMember(Name = "certificateNumber")]
		public string CertificateNumber { get; set; }
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			var other = obj as BindCertificateRequest;
			return other != null && Equals(other);
		}

		private bool Equals(BindCertificateRequest other)
		{
			// The strings compare by ordinal value and the Guids by value; two null certificate
			// numbers count as equal.
			return CertificateNumber == other.CertificateNumber
					&& OrderId == other.OrderId;
		}

		/// <summary>
		/// The hash is the order id hash times 397, XOR the certificate number hash, wrapping on
		/// overflow; CertificateNumber is dereferenced, so it must be set.
		/// </summary>
		public override int GetHashCode() {
			unchecked {
				// ReSharper disable NonReadonlyMemberInGetHashCode
				return (OrderId.GetHashCode() * 397) ^ CertificateNumber.GetHashCode();
			}
		}
	}
}
