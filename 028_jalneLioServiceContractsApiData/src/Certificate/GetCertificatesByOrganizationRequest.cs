/*
 * Describes a paged query for all certificates of an organization, using a page number and a page
 * size.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class GetCertificatesByOrganizationRequest {
		private GetCertificatesByOrganizationRequest() {
		}

		/// <summary>
		/// Page number and size are stored as given with no range check; zero or negative values
		/// are not rejected here.
		/// </summary>
		public GetCertificatesByOrganizationRequest( int pageNumber, int pageSize, Guid organizationId ) {
			PageNumber = pageNumber;
			PageSize = pageSize;
			OrganizationId = organizationId;
		}

		/// <summary>
		/// Номер страницы.
		/// </summary>
		[DataMember( Name = "pageNumber", IsRequired = true )]
		public int PageNumber { get; set; }

		/// <summary>
		/// Размер страницы.
		/// </summary>
		[DataMember( Name = "pageSize", IsRequired = true )]
		public int PageSize { get; set; }

		/// <summary>
		/// ID организации.
		/// </summary>
		[DataMember( Name = "organizationId" )]
		public Guid OrganizationId { get; set; }
	}
}
