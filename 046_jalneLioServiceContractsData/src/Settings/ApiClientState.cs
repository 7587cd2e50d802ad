/*
 * Allowed is zero, so an unset ApiClientState value defaults to Allowed.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum ApiClientState
	{
		[EnumMember]
		Allowed,
		[EnumMember]
		Banned,
	}
}
