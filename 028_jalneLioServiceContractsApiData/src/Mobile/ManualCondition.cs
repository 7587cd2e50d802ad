/*
 * A manual condition given by id and name, both required on the wire; the constructor sets them
 * without checks.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "manualCondition")]
	public sealed class ManualCondition
	{
		public ManualCondition(System.Guid id, string name)
		{
			this.Id = id;
			this.Name = name;
		}
		
		[DataMember(Name = "id", IsRequired = true)]
		public System.Guid Id
		{
			get;
			set;
		}
		
		[DataMember(Name = "name", IsRequired = true)]
		public string Name
		{
			get;
			set;
		}
	}
}
