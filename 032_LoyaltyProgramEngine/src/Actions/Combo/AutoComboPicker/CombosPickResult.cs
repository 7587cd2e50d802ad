/*
 * Carries the chosen combos with a flag that is false when the greedy fallback, not the exhaustive
 * search, chose them.
 */
using LoyaltyProgramEngine.Actions.AutoComboPicker;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions.Combo.AutoComboPicker
{
    public class CombosPickResult
    {
        public CombosPickResult(List<AssembledCombo> combosPicked, bool isOptimal)
        {
            CombosPicked = combosPicked;
            IsOptimal = isOptimal;
        }

        public bool IsOptimal { get; }
        public List<AssembledCombo> CombosPicked { get; }
    }
}
