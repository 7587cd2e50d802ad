using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Wraps the array of transactions sent for synchronization; the array is required in
	/// data-contract payloads.
	/// </summary>
	[DataContract]
	public class SynchronizeTransactionsRequest
	{
		[DataMember(Name = "transactions", IsRequired = true)]
		public Transaction[] Transactions { get; set; }
	}
}
