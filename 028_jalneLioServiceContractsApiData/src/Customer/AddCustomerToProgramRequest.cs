/*
 * Request body pairing a customer id with a program id; application code must use the two-argument
 * constructor, because the parameterless one is private.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class AddCustomerToProgramRequest
	{
		private AddCustomerToProgramRequest() {}

		public AddCustomerToProgramRequest(Guid customerId, Guid programId)
		{
			CustomerId = customerId;
			ProgramId = programId;
		}

		[DataMember(Name = "customerId")]
		public Guid CustomerId { get; set; }

		[DataMember(Name = "programId")]
		public Guid ProgramId { get; set; }
	}
}
