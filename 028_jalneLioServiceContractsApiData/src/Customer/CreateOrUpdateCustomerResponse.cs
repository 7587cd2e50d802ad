/*
 * Response returning the customer id. The constructor sets it once, and it stays read-only to
 * other code.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class CreateOrUpdateCustomerResponse
    {
        public CreateOrUpdateCustomerResponse(Guid id)
        {
            Id = id;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; private set; }
    }
}
