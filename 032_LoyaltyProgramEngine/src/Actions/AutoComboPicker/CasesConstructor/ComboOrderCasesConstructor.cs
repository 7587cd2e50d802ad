/*
 * Builds the input for combo picking. Order items are turned into counted order units, and the
 * units that satisfy each group of every combo are found. Then, for each combo, every way to fill
 * its groups in order is listed, one unit per group, never using more units than the order holds.
 * Only assemblies with a positive discount are kept. The returned case carries the unit counts and
 * the variations of all combos together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.OrderUnit;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker.CasesConstructor
{
	public class ComboOrderCasesConstructor
	{
		#region Static methods
		public static ComboOrderCase GetAllAssembledCombo(List<IComboAction> combos, IList<OrderItem> orderItems, decimal minDenomination, int decimalPartLength, Guid? priceCategoryId = null)
		{
			var countedOrderUnits = OrderUnitConverter.ConvertToOrderUnits(orderItems).ToDictionary(x => x.OrderUnit, x => x.Quantity);

			// Groups of all combos are pooled into one map, and ToDictionary rejects equal groups,
			// so each group may appear only once across the combos.
			var allComboGroups = combos.SelectMany(x => x.Settings.Groups).ToList();
			var suitableProductsForGroups =
				GetSuitableGroups(countedOrderUnits.Select(x => x.Key).ToList(), allComboGroups);

			var comboVariations = new List<AssembledCombo>();
			foreach (var combo in combos)
			{
				// Each combo gets its own copy, so the decrements and restores during its
				// enumeration never touch countedOrderUnits, which goes into the returned case.
				var currentItemsQuantity = countedOrderUnits.ToDictionary(x => x.Key, x => x.Value);
                ComboOrderCasesConstructor comboOrderCasesConstructor = new ComboOrderCasesConstructor(combo, suitableProductsForGroups, currentItemsQuantity, minDenomination, decimalPartLength, priceCategoryId);
                var variations = comboOrderCasesConstructor.GetAllComboVariations();
				comboVariations.AddRange(variations);
			}

			return new ComboOrderCase(countedOrderUnits, comboVariations);
		}
        #endregion Static

        private ComboOrderCasesConstructor(
			IComboAction combo,
			Dictionary<IComboGroup, List<IOrderUnit>> suitableItemsByGroups,
			Dictionary<IOrderUnit, int> itemsQuantity,
            decimal minDenomination,
            int decimalPartLength,
            Guid? priceCategoryId = null)
		{
			Combo = combo;
			SuitableItemsByGroups = suitableItemsByGroups;
			ItemsQuantity = itemsQuantity;
			MinDenomination = minDenomination;
			DecimalPartLength = decimalPartLength;
			PriceCategoryId = priceCategoryId;
		}

		private decimal MinDenomination { get; }
		private int DecimalPartLength { get; }
		public Guid? PriceCategoryId { get; }

		private Dictionary<IComboGroup, List<IOrderUnit>> SuitableItemsByGroups { get; }
		private Dictionary<IOrderUnit, int> ItemsQuantity { get; }

		private IComboAction Combo { get; }

		#region GetAllComboVariations
		private int GroupsCount => Combo.Settings.Groups.Count();

		private List<AssembledCombo> ComboVariations { get; set; }

		private List<AssembledCombo> GetAllComboVariations()
		{
			// Without this check, the recursion would build a combo with no groups at depth zero.
			if (GroupsCount == 0)
			{
				return new List<AssembledCombo>();
			}
			ComboVariations = new List<AssembledCombo>();
			GetAllVariationsRecursive(new List<AssembledGroup>());

			return ComboVariations;
		}

		private void GetAllVariationsRecursive(List<AssembledGroup> assembledGroups)
		{
			// One group is filled per recursion level, so the depth equals the group count when
			// the assembly is complete.
			if (assembledGroups.Count == GroupsCount) // Checks that assemble finished.
			{
				var assembledCombo = new AssembledCombo(Combo, assembledGroups, MinDenomination, DecimalPartLength, PriceCategoryId);
				if (assembledCombo.Discount > 0)
				{
					ComboVariations.Add(assembledCombo);
				}

				return;
			}

			var groupSearchIndex = assembledGroups.Count;

			// Groups are filled in their declared order, and assembledGroups.Count is the index of
			// the next one.
			var currentGroup = Combo.Settings.Groups.ElementAt(groupSearchIndex);
			// A group that no unit satisfies maps to an empty list, so the loop does not run and
			// this branch yields no combo.
			if (SuitableItemsByGroups.TryGetValue(currentGroup, out var items))
			{
				foreach (var item in items)
				{
					// Skips units already used by earlier groups of this assembly, e.g. with one
					// burger, two groups that both accept burgers cannot both take it.
					if (ItemsQuantity[item] == 0)
					{
						continue;
					}

					var assembledGroup = AssembleGroup(assembledGroups, currentGroup, item);
					// Decremented before recursing and restored after, so every sibling branch
					// sees the same counts.
					ItemsQuantity[item] -= 1;
					GetAllVariationsRecursive(assembledGroup);
					ItemsQuantity[item] += 1;
				}
			}
		}

		private static List<AssembledGroup> AssembleGroup(List<AssembledGroup> assembledGroups,
			IComboGroup comboGroup, IOrderUnit assembledProduct)
		{
			var newGroup = new AssembledGroup(comboGroup, assembledProduct);

			// A new list is returned so sibling branches never share or change one another's
			// groups.
			return new List<AssembledGroup>(assembledGroups)
			{
				newGroup
			};
		}
		#endregion GetAllComboVariations

		private static Dictionary<IComboGroup, List<IOrderUnit>> GetSuitableGroups(ICollection<IOrderUnit> allItems,
			List<IComboGroup> groups)
		{
			return groups.ToDictionary(group => group, group => new List<IOrderUnit>(allItems.Where(x => x.IsSatisfies(group))));
		}
	}
}
