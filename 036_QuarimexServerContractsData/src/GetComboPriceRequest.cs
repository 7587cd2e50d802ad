/*
 * Request data naming a combo by its source action id, together with the group contents to price.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "getComboPriceRequest")]
	public sealed class GetComboPriceRequest
	{
		[DataMember(Name = "comboSourceActionId")]
		public Guid ComboSourceActionId { get; set; }

		[DataMember(Name = "groups")]
		public ComboGroupInfo[] Groups { get; set; }
	}
}
