/*
 * Describes a paged query for one guest's certificates within an organization, using a page number
 * and a page size.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class GetCertificatesByGuestRequest {
		/// <summary>
		/// Private, so code outside the class must use the public constructor.
		/// </summary>
		private GetCertificatesByGuestRequest() {
		}

		/// <summary>
		/// Nothing here range-checks the page number or size, so zero or negative values are stored
		/// as given, and this class does not fix whether pages start at zero or one.
		/// </summary>
		public GetCertificatesByGuestRequest( Guid guestId, int pageNumber, int pageSize, Guid organizationId ) {
			GuestId = guestId;
			PageNumber = pageNumber;
			PageSize = pageSize;
			OrganizationId = organizationId;
		}

		/// <summary>
		/// ID гостя.
		/// </summary>
		[DataMember( Name = "guestId", IsRequired = true )]
		public Guid GuestId { get; set; }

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
