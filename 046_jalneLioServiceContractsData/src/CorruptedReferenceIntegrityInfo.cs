/*
 * Holds a named result count for integrity checks, scoped by optional organization and network
 * ids. Only Name and ResultCount are required.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public sealed class CorruptedReferenceIntegrityInfo
	{
		[DataMember]
		public Guid? OrganizationId { get; set; }

		[DataMember]
		public Guid? NetworkId { get; set; }

		/// <summary>
		/// Entity of record.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Entity { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public int ResultCount { get; set; }
	}
}
