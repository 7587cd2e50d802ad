/*
 * Mutable login result: courier, organization GUID, server version, optional error and a cash
 * register flag.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class MobileLoginResultDto
	{
		[DataMember(Name = "courier")]
		public UserDto Courier { get; set; }

		/// <summary>
		/// Optional but non-nullable, so a missing value reads as Guid.Empty.
		/// </summary>
		[DataMember(Name = "organizationId", IsRequired = false)]
		public Guid OrganizationId { get; set; }

		[DataMember(Name = "serverVersion")]
		public string ServerVersion { get; set; }

		[DataMember(Name = "error", IsRequired = false)]
		public string Error { get; set; }

		[DataMember(Name = "isCashRegisterAllowed", IsRequired = false)]
		public bool IsCashRegisterAllowed { get; set; }
	}
}
