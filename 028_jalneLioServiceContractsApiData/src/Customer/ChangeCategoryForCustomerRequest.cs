/*
 * Request assigning a category id to a customer id. Both members are required, so a payload
 * missing either one fails to deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class ChangeCategoryForCustomerRequest
	{
		private ChangeCategoryForCustomerRequest() { }

		public ChangeCategoryForCustomerRequest(Guid customerId, Guid categoryId)
		{
			CustomerId = customerId;
			CategoryId = categoryId;
		}

		[DataMember(Name = "customerId", IsRequired = true)]
		public Guid CustomerId { get; set; }

		[DataMember(Name = "categoryId", IsRequired = true)]
		public Guid CategoryId { get; set; }
	}
}
