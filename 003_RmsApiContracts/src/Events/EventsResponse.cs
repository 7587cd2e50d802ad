/*
 * Response contract returning required data and info strings plus an optional organization GUID.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Events
{
	[DataContract]
	public class EventsResponse
	{
		[DataMember(Name = "data", IsRequired = true)]
		public string Data { get; set; }

		[DataMember(Name = "info", IsRequired = true)]
		public string Info { get; set; }

		/// <summary>
		/// Not required yet a non-nullable Guid, so a payload without it reads as Guid.Empty rather
		/// than null.
		/// </summary>
		[DataMember(Name = "organizationId", IsRequired = false)]
		public Guid OrganizationId { get; set; }
	}
}
