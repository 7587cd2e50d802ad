using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Marked Obsolete, so the compiler warns on each use, yet it is still registered as a known
	/// type and union tag 11 on the base class.
	/// </summary>
	[DataContract]
	[Obsolete]
	public class RefundTransaction : Transaction
	{
		[DataMember(Name = "externalTransactionId")]
		public Guid? ExternalTransactionId { get; set; }

		public RefundTransaction(Guid id, Guid orderId, DateTimeOffset createdOn) : base(id, createdOn)
		{
			OrderId = orderId;
		}

		public RefundTransaction()
		{
		}
	}
}
