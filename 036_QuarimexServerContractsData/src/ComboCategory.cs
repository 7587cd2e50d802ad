/*
 * Data contract for a combo category with a required id and a required name.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "comboCategory")]
	public sealed class ComboCategory
	{
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }
	}
}
