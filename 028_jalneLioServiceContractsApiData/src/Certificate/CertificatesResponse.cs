/*
 * Wraps an array of CertificateInfo records as a response contract.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class CertificatesResponse {
		public CertificatesResponse( CertificateInfo[] certificateInfos ) {
			// Null throws ArgumentNullException, so a response with no certificates must carry an
			// empty array.
			CertificateInfos = certificateInfos ?? throw new ArgumentNullException( nameof( certificateInfos ) );
		}

		/// <summary>
		/// Информация о бонусных сертификатах.
		/// </summary>
		[DataMember( Name = "certificateInfos" )]
		public CertificateInfo[] CertificateInfos { get; private set; }
	}
}
