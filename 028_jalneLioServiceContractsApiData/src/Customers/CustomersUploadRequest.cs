/*
 * Incremental replication request that carries an array of customers, with a ToString that appends
 * their count to the base description.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Replication;

namespace jalneLio.Service.Contracts.Api.Data.Customers
{
	[DataContract]
	public sealed class CustomersUploadRequest : IncrementalReplicationRequest
	{
		[DataMember( Name = "customers" )]
		public Customer[] Customers { get; set; }

		public override string ToString()
		{
			// A null array reports 0 instead of throwing; for example, a null Customers gives the
			// base text followed by " Customers count:0".
			return $"{ base.ToString() } Customers count:{ ( Customers?.Length ?? 0 ) }";
		}
	}
}
