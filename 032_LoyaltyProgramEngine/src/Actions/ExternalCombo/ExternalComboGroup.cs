/*
 * Combo group whose products start as an empty list of external combo products. The class is
 * marked as a known type for data contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using LoyaltyProgramEngine.Actions.BaseCombo;

namespace LoyaltyProgramEngine.Actions.ExternalCombo
{
	[KnownType(typeof(ExternalComboGroup))]
	public class ExternalComboGroup : BaseComboGroup
	{
		public override IEnumerable<IComboProduct> Products { get; set; } = new List<ExternalComboProduct>();
	}
}
