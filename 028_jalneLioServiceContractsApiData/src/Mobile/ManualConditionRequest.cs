/*
 * Turns a manual condition on or off; here the id is a string, not a Guid.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "manualConditionRequest")]
	public sealed class ManualConditionRequest
	{
		[DataMember(Name = "id", IsRequired = true)]
		public string Id
		{
			get;
			set;
		}
		
		[DataMember(Name = "activate", IsRequired = true)]
		public bool Activate
		{
			get;
			set;
		}
	}
}
