/*
 * Combo action settings that override the base size scale and groups. Groups start as an empty
 * list of external combo groups.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.BaseCombo;

namespace LoyaltyProgramEngine.Actions.ExternalCombo
{
    public class ExternalComboActionSettings : BaseComboActionSettings
	{
		public override ComboSizeScale SizeScale { get; set; }

		public override IEnumerable<IComboGroup> Groups { get; set; } = new List<ExternalComboGroup>();
	}
}
