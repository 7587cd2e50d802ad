/*
 * Request contract with two required strings, an organization id and an events settings value,
 * both kept as raw text rather than parsed types.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Events
{
	[DataContract]
	public class EventsRequest
	{
		[DataMember(Name = "organizationId", IsRequired = true)]
		public string OrganizationId { get; set; }

		[DataMember(Name = "eventsSettings", IsRequired = true)]
		public string EventsSettings { get; set; }
	}
}
