/*
 * Asks to unbind a single certificate, identified by its number, within an organization.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class UnbindCertificateRequest {
		private UnbindCertificateRequest() {
		}

		public UnbindCertificateRequest( string certificateNumber, Guid organizationId ) {
			// A null number throws ArgumentNullException; an empty string is accepted.
			CertificateNumber = certificateNumber ?? throw new ArgumentNullException( nameof( certificateNumber ) );
			OrganizationId = organizationId;
		}

		/// <summary>
		/// Номер сертификата.
		/// </summary>
		[DataMember( Name = "certificateNumber", IsRequired = true )]
		public string CertificateNumber { get; set; }

		/// <summary>
		/// ID организации.
		/// </summary>
		[DataMember( Name = "organizationId" )]
		public Guid OrganizationId { get; set; }
	}
}
