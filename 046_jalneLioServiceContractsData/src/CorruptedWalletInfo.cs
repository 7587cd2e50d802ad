/*
 * Holds a named result count for an organization or network id. Only ResultCount is required.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public sealed class CorruptedWalletInfo
	{
		[DataMember]
		public Guid OrganizationOrNetworkId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool IsNetwork { get; set; }

		[DataMember(IsRequired = true)]
		public int ResultCount { get; set; }
	}
}
