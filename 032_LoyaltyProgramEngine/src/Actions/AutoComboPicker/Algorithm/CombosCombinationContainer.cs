/*
 * Records how many times each combo is used and the summed discount of that selection; the
 * brute-force search changes one instance as it goes and copies into another to keep the best.
 */
using System.Collections.Generic;
using System.Linq;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker.Algorithm
{
    public class CombosCombinationContainer
    {
        public CombosCombinationContainer(IEnumerable<AssembledCombo> allCombos)
        {
            // Every combo starts as a key with zero, so later += on the indexer never misses.
            CombosQuantity = allCombos.ToDictionary(x => x, x => 0);
        }

        public Dictionary<AssembledCombo, int> CombosQuantity { get; }
        public decimal SumDiscount { get; set; }

        public void CopyFieldsFrom(CombosCombinationContainer container)
        {
            foreach (var combo in container.CombosQuantity)
            {
                // Both containers are built from the same combo list, so the key sets match.
                CombosQuantity[combo.Key] = combo.Value;
            }

            SumDiscount = container.SumDiscount;
        }
    }
}
