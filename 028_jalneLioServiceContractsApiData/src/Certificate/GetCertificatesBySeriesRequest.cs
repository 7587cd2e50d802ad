/*
 * Describes a paged query for certificates of one series within an organization; the series ID is
 * a required member, while the organization ID is optional on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class GetCertificatesBySeriesRequest {
		private GetCertificatesBySeriesRequest() {
		}

		/// <summary>
		/// No argument is validated: Guid.Empty for the series and zero or negative page values are
		/// stored as given.
		/// </summary>
		public GetCertificatesBySeriesRequest( Guid seriesId, int pageNumber, int pageSize, Guid organizationId ) {
			SeriesId = seriesId;
			PageNumber = pageNumber;
			PageSize = pageSize;
			OrganizationId = organizationId;
		}

		/// <summary>
		/// ID серии.
		/// </summary>
		[DataMember( Name = "seriesId", IsRequired = true )]
		public Guid SeriesId { get; set; }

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
