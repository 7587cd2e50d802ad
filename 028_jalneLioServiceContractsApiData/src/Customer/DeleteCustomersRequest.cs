/*
 * Request listing customer ids to delete. The constructor rejects a null array with
 * ArgumentNullException but accepts an empty one.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class DeleteCustomersRequest
	{
		public DeleteCustomersRequest(Guid[] customerIds)
		{
			CustomerIds = customerIds ?? throw new ArgumentNullException(nameof(customerIds));
		}

		[DataMember(Name = "customerIds", IsRequired = true)]
		public Guid[] CustomerIds { get; private set; }
	}
}
