/*
 * Data contract naming an order and a payment transaction, each by Guid.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "cancelPayRequest")]
	public sealed class CancelPayRequest
	{
		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		[DataMember(Name = "transactionId")]
		public Guid TransactionId { get; set; }
	}
}
