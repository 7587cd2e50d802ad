/*
 * Carries a bulk certificate deletion call: the certificate numbers, the organization, and whether
 * incorrect numbers should be skipped.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class DeleteCertificateRequest {
		/// <summary>
		/// Private, so code outside the class must use the public constructor, which checks the
		/// number array.
		/// </summary>
		private DeleteCertificateRequest() {
		}

		public DeleteCertificateRequest( string[] certificateNumbers, Guid organizationId, bool skipIncorrect ) {
			// A null array throws ArgumentNullException; an empty array is accepted.
			CertificateNumbers = certificateNumbers ?? throw new ArgumentNullException( nameof( certificateNumbers ) );
			OrganizationId = organizationId;
			SkipIncorrect = skipIncorrect;
		}

		/// <summary>
		/// Номера сертификатов.
		/// </summary>
		[DataMember( Name = "certificateNumbers", IsRequired = true )]
		public string[] CertificateNumbers { get; set; }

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
