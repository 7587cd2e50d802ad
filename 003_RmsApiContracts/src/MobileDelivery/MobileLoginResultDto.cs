/*
 * Login result with the courier, an optional error text, a cash register permission flag and the
 * organization GUID, all behind private setters.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class MobileLoginResultDto
	{
		public MobileLoginResultDto(UserDto courier, string error, bool isCashRegisterAllowed, Guid organizationId)
		{
			Courier = courier;
			Error = error;
			IsCashRegisterAllowed = isCashRegisterAllowed;
			OrganizationId = organizationId;
		}

		[DataMember(Name = "courier")]
		public UserDto Courier { get; private set; }

		/// <summary>
		/// Optional but non-nullable, so an absent value reads as Guid.Empty; likewise a missing
		/// isCashRegisterAllowed reads as false.
		/// </summary>
		[DataMember(Name = "organizationId", IsRequired = false)]
		public Guid OrganizationId { get; private set; }

		[DataMember(Name = "error", IsRequired = false)]
		public string Error { get; private set; }

		[DataMember(Name = "isCashRegisterAllowed", IsRequired = false)]
		public bool IsCashRegisterAllowed { get; private set; }
	}
}
