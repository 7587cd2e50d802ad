/*
 * Sealed id-and-name pair for a user; Id and Name are filled through the base class's setters.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[DataContract(Name = "userIdNameInfo")]
	[KnownType(typeof (UserIdNameInfo))]
	[ProtoContract]
	public sealed class UserIdNameInfo : IdNameEntity
	{
	}
}
