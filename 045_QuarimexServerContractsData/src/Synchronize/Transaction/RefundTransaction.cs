/*
 * Marked obsolete yet still registered with KnownType and MessagePack union key 11; it records a
 * refund for an order with an optional external transaction id.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[Obsolete]
	[DataContract]
	public class RefundTransaction : Transaction
	{
		[DataMember(Name = "externalTransactionId")]
		public Guid? ExternalTransactionId { get; set; }

		public RefundTransaction(Guid id, Guid orderId, DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(id, createdOn, terminalGroupId)
		{
			OrderId = orderId;
		}

		public RefundTransaction()
		{
		}
	}
}
