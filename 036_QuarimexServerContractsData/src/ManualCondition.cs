/*
 * Data contract for a manual condition: a required id, name and activation flag.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "manualCondition")]
	public class ManualCondition
	{
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "isActivated", IsRequired = true)]
		public bool IsActivated { get; set; }
	}
}
