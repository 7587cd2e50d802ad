/*
 * Pairs a per-unit quantity map with the list of assembled combo variants; one instance is handed
 * to both the exhaustive and the greedy picker.
 */
using LoyaltyProgramEngine.Actions.OrderUnit;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker.CasesConstructor
{
    public class ComboOrderCase
    {
        public ComboOrderCase(Dictionary<IOrderUnit, int> itemsQuantity, List<AssembledCombo> comboVariations)
        {
            ItemsQuantity = itemsQuantity;
            ComboVariations = comboVariations;
        }

        public Dictionary<IOrderUnit, int> ItemsQuantity { get; }
        public List<AssembledCombo> ComboVariations { get; }
    }
}
