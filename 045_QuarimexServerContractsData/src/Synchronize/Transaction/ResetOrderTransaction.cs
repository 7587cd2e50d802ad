/*
 * Records resetting an order; it adds no members, and the constructor only fills OrderId on the
 * Transaction base.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class ResetOrderTransaction : Transaction
	{
		public ResetOrderTransaction(Guid id, Guid orderId, DateTimeOffset createdOn, Guid? terminalGroupId) 
			: base(id, createdOn, terminalGroupId)
		{
			OrderId = orderId;
		}

		public ResetOrderTransaction()
		{
		}
	}
}
