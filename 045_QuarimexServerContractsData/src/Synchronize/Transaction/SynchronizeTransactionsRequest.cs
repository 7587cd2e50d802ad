/*
 * Wraps the array of transactions sent for synchronization; the member is required when read as a
 * data contract.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class SynchronizeTransactionsRequest
	{
		[DataMember(Name = "transactions", IsRequired = true)]
		public Transaction[] Transactions { get; set; }
	}
}
