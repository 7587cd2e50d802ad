/*
 * Lists customer ids to restore; a null array throws at construction, while duplicates or an empty
 * array are stored as given.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class RestoreCustomersRequest {

		public RestoreCustomersRequest(Guid[] customerIds) {
			CustomerIds = customerIds ?? throw new ArgumentNullException(nameof(customerIds));
		}

		[DataMember(Name = "customerIds", IsRequired = true)]
		public Guid[] CustomerIds { get; private set; }
	}
}
