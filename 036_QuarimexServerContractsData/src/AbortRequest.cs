/*
 * Data contract carrying one order identifier, serialized as orderId.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "abortRequest")]
	public sealed class AbortRequest
	{
		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }
	}
}
