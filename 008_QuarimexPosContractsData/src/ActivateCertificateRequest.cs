/*
 * Carries a certificate number, auth data and an optional order id, with value equality over all
 * three fields.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data {
	
	[DataContract(Name = "activateCertificateRequest")]
	public class ActivateCertificateRequest {
		
		public ActivateCertificateRequest(string number, AuthData authData, Guid? orderId) {
			CertificateNumber = number;
			AuthData = authData;
			OrderId = orderId;
		}

		[DataMember(Name = "certificateNumber")]
		public string CertificateNumber { get; set; }

		[DataMember(Name = "authData")]
		public AuthData AuthData { get; set; }

		[DataMember(Name = "orderId")]
		public Guid? OrderId { get; set; }


		/// <summary>
		/// AuthData goes through the static object.Equals, so two null values count as equal; the
		/// nullable order ids match when both are null.
		/// </summary>
		private bool Equals(ActivateCertificateRequest other) {
			return CertificateNumber == other.CertificateNumber
				   && Equals(AuthData, other.AuthData)
				   && OrderId == other.OrderId;
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			var other = obj as ActivateCertificateRequest;
			return other != null && Equals(other);
		}

		public override int GetHashCode() {
			unchecked {
				// ReSharper disable NonReadonlyMemberInGetHashCode
				var hashCode = OrderId.GetHashCode();
				// Each step multiplies by 397 and XORs in the next hash inside unchecked, so
				// overflow wraps instead of throwing; CertificateNumber is dereferenced, so
				// hashing needs it set.
				hashCode = (hashCode * 397) ^ (AuthData != null ? AuthData.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ CertificateNumber.GetHashCode();
				return hashCode;
			}
		}
	}
}
