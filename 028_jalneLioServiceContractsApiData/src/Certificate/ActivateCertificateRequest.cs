/*
 * Carries a bulk certificate activation call as a data contract: the certificate numbers, an
 * optional guest, the organization, and whether incorrect numbers should be skipped rather than
 * failing the request.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class ActivateCertificateRequest {
		/// <summary>
		/// Private, so code outside the class must use the public constructor, which rejects a null
		/// number array.
		/// </summary>
		private ActivateCertificateRequest() {
		}

		public ActivateCertificateRequest( string[] certificateNumbers, Guid? guestId, Guid organizationId, bool skipIncorrect ) {
			// A null array throws ArgumentNullException; an empty array is accepted as is.
			CertificateNumbers = certificateNumbers ?? throw new ArgumentNullException( nameof( certificateNumbers ) );
			GuestId = guestId;
			OrganizationId = organizationId;
			SkipIncorrect = skipIncorrect;
		}

		/// <summary>
		/// Номера сертификатов.
		/// </summary>
		[DataMember( Name = "certificateNumbers", IsRequired = true )]
		public string[] CertificateNumbers { get; set; }

		/// <summary>
		/// ID гостя.
		/// </summary>
		[DataMember( Name = "guestId" )]
		public Guid? GuestId { get; set; }

		/// <summary>
		/// ID организации.
		/// </summary>
		[DataMember( Name = "organizationId" )]
		public Guid OrganizationId { get; set; }

		/// <summary>
		/// Пропустить некорректные номера сертификатов.
		/// </summary>
		[DataMember( Name = "skipIncorrect" )]
		public bool SkipIncorrect { get; set; }
	}
}
