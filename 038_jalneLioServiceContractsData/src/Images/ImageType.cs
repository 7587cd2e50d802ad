/*
 * Image kinds, with OrganizationLogo as 0 and MobileSettings as 1, serialized by name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Images
{
	[DataContract]
	public enum ImageType
	{
		[EnumMember]
		OrganizationLogo,

		[EnumMember]
		MobileSettings
	}
}
