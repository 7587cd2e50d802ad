/*
 * Picks combos greedily, sorting by descending discount and taking each combo as many times as the
 * remaining items allow before moving on. The result can have a lower total than the brute-force
 * search. For example, combo A (discount 5, items x and y), B (4, x) and C (4, y) with one x and
 * one y give 5 here but 8 there.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.AutoComboPicker.CasesConstructor;
using LoyaltyProgramEngine.Actions.OrderUnit;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker.Algorithm
{
	public static class GreedyCombosPicker
	{
		public static List<AssembledCombo> PickCombos(ComboOrderCase orderCase)
		{
			// Copied so that subtracting items leaves the order case's counts unchanged.
			var itemsQuantity =
				orderCase.ItemsQuantity.ToDictionary(x => x.Key, x => x.Value); //copying itemsQuantity dictionary
			// OrderByDescending is a stable sort, so combos with equal discounts keep their order
			// from ComboVariations.
			var sortedCombos = orderCase.ComboVariations.OrderByDescending(x => x.Discount);

			var result = new List<AssembledCombo>();
			foreach (var sortedCombo in sortedCombos)
			{
				while (IsEnoughItemsForCombo(itemsQuantity, sortedCombo))
				{
					SubtractItems(itemsQuantity, sortedCombo);
					result.Add(sortedCombo);
				}
			}

			return result;
		}

		private static bool IsEnoughItemsForCombo(Dictionary<IOrderUnit, int> itemsRemains, AssembledCombo combo)
		{
			foreach (var item in combo.ItemsCounted)
			{
				if (itemsRemains[item.Key] < item.Value)
				{
					return false;
				}
			}

			return true;
		}

		private static void SubtractItems(Dictionary<IOrderUnit, int> itemsRemains, AssembledCombo combo)
		{
			foreach (var item in combo.ItemsCounted)
			{
				itemsRemains[item.Key] -= item.Value;
			}
		}
	}
}
