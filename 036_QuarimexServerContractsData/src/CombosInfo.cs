/*
 * Data contract grouping combo specifications and combo categories, both required, with optional
 * warnings.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	/// <summary>
	/// Peers see the singular wire name comboInfo.
	/// </summary>
	[DataContract(Name = "comboInfo")]
	public sealed class CombosInfo
	{
		[DataMember(Name = "comboSpecifications", IsRequired = true)]
		public ComboSpecification[] ComboSpecifications { get; set; }

		[DataMember(Name = "comboCategories", IsRequired = true)]
		public ComboCategory[] ComboCategories { get; set; }

		[DataMember(Name = "warnings", IsRequired = false)]
		public WarningInfo[] Warnings { get; set; }
	}
}
