/*
 * Finds the multiset of assembled combos with the greatest total discount that the order's item
 * counts can cover, using an exhaustive depth-first search. The static entry copies the item
 * counts. The recursion then walks the combo list by index, trying each combo zero times first and
 * then one more time per pass while items remain. One current container and one item dictionary
 * are changed in place and restored on the way back, and the best result is copied into a separate
 * container. The timeout tracker is checked on every call and ends the search by throwing.
 */
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using LoyaltyProgramEngine.Actions.AutoComboPicker.CasesConstructor;
using LoyaltyProgramEngine.Actions.OrderUnit;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker.Algorithm
{
	public class BruteForceVariationsEnumerator
	{
		#region Static
		public static List<AssembledCombo> GetOptimalCombosVariation(ComboOrderCase orderCase, TimeoutTracker timeoutTimer)
		{
			// The copy keeps the in-place subtraction during the search away from the order case's
			// own counts.
			var itemsQuantity =
				orderCase.ItemsQuantity.ToDictionary(x => x.Key, x => x.Value); //copying itemsQuantity dictionary
			var enumerator = new BruteForceVariationsEnumerator(orderCase.ComboVariations, itemsQuantity, timeoutTimer);
			return enumerator.PickBestCombosCombination();
		}
		#endregion Static

		private BruteForceVariationsEnumerator(List<AssembledCombo> allComboVariations,
			Dictionary<IOrderUnit, int> itemsQuantity, TimeoutTracker timeoutTimer)
		{
			AllComboVariations = allComboVariations;
			ItemsQuantity = itemsQuantity;
			TimeoutTimer = timeoutTimer;
		}

		private TimeoutTracker TimeoutTimer { get; }

		private List<AssembledCombo> AllComboVariations { get; }
		private Dictionary<IOrderUnit, int> ItemsQuantity { get; }


		#region PickBestCombosCombination
		private List<AssembledCombo> PickBestCombosCombination()
		{
			var emptyCombination = new CombosCombinationContainer(AllComboVariations);
			// Both containers start with every combo at zero and a zero sum, so if no combination
			// gives a positive discount the result list is empty.
			var best = PickBestCombinationRecursive(emptyCombination, new CombosCombinationContainer(AllComboVariations), ItemsQuantity, 0);

			var result = new List<AssembledCombo>();
			// Expands counts into repeated entries, e.g. {A:2, B:1} becomes A, A, B.
			foreach (var combo in best.CombosQuantity)
			{
				for (var i = 0; i < combo.Value; i++)
				{
					result.Add(combo.Key);
				}
			}

			return result;
		}

		private CombosCombinationContainer PickBestCombinationRecursive(CombosCombinationContainer currentCombination,
			CombosCombinationContainer previousBest, Dictionary<IOrderUnit, int> itemsRemains, int i)
		{
            if (TimeoutTimer.IsTimeOver)
            {
                throw new CommonTimeoutException("Timeout reached while enumerating through possible combos combinations.");
            }

            // Past the last combo this is a leaf, and the strict comparison means a tie keeps the
            // combination found first.
            if (i >= AllComboVariations.Count)
			{
				if (currentCombination.SumDiscount > previousBest.SumDiscount)
				{
					// Values are copied rather than the reference kept, because currentCombination
					// keeps changing after this call returns.
					previousBest.CopyFieldsFrom(currentCombination);
				}

				return previousBest;
			}

			var assembledCombo = AllComboVariations[i];
			var discountPerCombo = assembledCombo.Discount;

			var currentBest = PickBestCombinationRecursive(currentCombination, previousBest, itemsRemains, i + 1); // Call without assembled combo

            var comboCount = 0;
            // Each pass adds one more copy and recurses, so if the items allow three copies the
            // branches hold 0, 1, 2 and 3 copies.
            while (IsEnoughItemsForCombo(itemsRemains, assembledCombo)) // Call with assembled combo
			{
                currentCombination.SumDiscount += discountPerCombo;
				currentCombination.CombosQuantity[assembledCombo] += 1;
				SubtractItems(itemsRemains, assembledCombo);

				currentBest = PickBestCombinationRecursive(currentCombination, currentBest, itemsRemains, i + 1);

				comboCount++;
			}

            // Undoes all comboCount additions at once, so the caller gets back the state it passed
            // in.
            currentCombination.SumDiscount -= discountPerCombo * comboCount;
			currentCombination.CombosQuantity[assembledCombo] -= comboCount;
			ReturnItems(itemsRemains, assembledCombo, count: comboCount);

			return currentBest;
		}

		private static bool IsEnoughItemsForCombo(Dictionary<IOrderUnit, int> itemsRemains, AssembledCombo combo)
		{
			foreach (var item in combo.ItemsCounted)
			{
				// Every item of the combo must be a key in itemsRemains, since the indexer is used
				// without a check.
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

		private static void ReturnItems(Dictionary<IOrderUnit, int> itemsRemains, AssembledCombo combo, int count)
		{
			foreach (var item in combo.ItemsCounted)
			{
				// Multiplies by count so one call undoes count separate subtractions.
				itemsRemains[item.Key] += item.Value * count;
			}
		}
		#endregion PickBestCombosCombination
	}
}
