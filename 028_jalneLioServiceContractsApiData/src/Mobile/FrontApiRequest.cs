/*
 * Organization request that must also name a group by its id, given as text.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "frontApiRequest")]
	public class FrontApiRequest : OrganizationApiRequest
	{
		[DataMember(Name = "groupId", IsRequired = true)]
		public string GroupId { get; set; }
	}
}
