/*
 * Holds a counter name and its result count for one company. CompanyId is the one member not
 * marked required.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public sealed class CorruptedCounterInfo
	{
		[DataMember]
		public short CompanyId { get; set; }

		[DataMember (IsRequired=true)]
		public string Name { get; set; }

		[DataMember (IsRequired=true)]
		public int ResultCount { get; set; }
	}
}
