/*
 * Organization lifecycle states with explicit values; Test is 0, so a field that has not been set
 * reads as Test.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	///     Состояние организации
	/// </summary>
	[DataContract]
	public enum OrganizationStatus
	{
		[EnumMember]
		Test = 0,

		[EnumMember]
		Working = 1,

		[EnumMember]
		Demo = 2,

		[EnumMember]
		Deleted = 3
	}
}
