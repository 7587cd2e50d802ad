/*
 * Asks to bind a single certificate, identified by its number, to a guest within an organization;
 * here the guest ID is a required, non-nullable Guid.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class BindCertificateRequest {
		private BindCertificateRequest() {
		}

		public BindCertificateRequest( string certificateNumber, Guid guestId, Guid organizationId ) {
			// Only the number is null-checked; the Guid arguments are value types, so Guid.Empty
			// passes through unchanged.
			CertificateNumber = certificateNumber ?? throw new ArgumentNullException( nameof( certificateNumber ) );
			GuestId = guestId;
			OrganizationId = organizationId;
		}

		/// <summary>
		/// Номер сертификата.
		/// </summary>
		[DataMember( Name = "certificateNumber", IsRequired = true )]
		public string CertificateNumber { get; set; }

		/// <summary>
		/// ID гостя.
		/// </summary>
		[DataMember( Name = "guestId", IsRequired = true )]
		public Guid GuestId { get; set; }

		/// <summary>
		/// ID организации.
		/// </summary>
		[DataMember( Name = "organizationId" )]
		public Guid OrganizationId { get; set; }
	}
}
