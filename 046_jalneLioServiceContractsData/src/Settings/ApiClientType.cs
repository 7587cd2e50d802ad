/*
 * Kinds of API client numbered one to five, so zero, the enum default, matches no member.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum ApiClientType
	{
		[EnumMember]
		Client = 1,
		[EnumMember]
		BraratroProduct = 2,
		[EnumMember]
		Aggregator = 3,
		[EnumMember]
		BraratroService = 4,
		[EnumMember]
		Licensed = 5
	}
}
