using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Resets an order; the only value it adds is the order id set by its constructor.
	/// </summary>
	[DataContract]
	public class ResetOrderTransaction : Transaction
	{
		public ResetOrderTransaction(Guid id, Guid orderId, DateTimeOffset createdOn) : base(id, createdOn)
		{
			OrderId = orderId;
		}

		public ResetOrderTransaction()
		{
		}
	}
}
