/*
 * Two rank reset methods: ToFirst is zero and hence the default, and ToPrevious is one.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum RankResetMethodType
	{
		[EnumMember]
		ToFirst,
		[EnumMember]
		ToPrevious
	}
}
