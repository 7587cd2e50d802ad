/*
 * Modifier description that adds an optional default amount, which is null when the key is absent.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class SimpleModifierInfoDto : AbstractModifierInfoDto
	{
		[DataMember(Name = "defaultAmount", IsRequired = false)]
		public int? DefaultAmount { get; set; }
	}
}
