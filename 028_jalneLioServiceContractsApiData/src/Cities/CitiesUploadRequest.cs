/*
 * Extends ReplicationRequest with full lists of cities, streets and regions to upload in a single
 * request.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data.Cities {
	[DataContract]
	public class CitiesUploadRequest : ReplicationRequest {
		/// <summary>
		/// All three lists are required members, so each key must be present in the payload for
		/// deserialization to succeed.
		/// </summary>
		[DataMember( Name = "cities", IsRequired = true )]
		public IList<City> Cities { get; set; }

		[DataMember( Name = "streets", IsRequired = true )]
		public IList<Street> Streets { get; set; }

		[DataMember( Name = "regions", IsRequired = true )]
		public IList<Region> Regions { get; set; }
	}
}
