/*
 * Abstract base for combo action settings holding name, category, price modification, code,
 * kitchen tag, sort order and flags; subclasses supply the groups and the size scale.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.ExternalCombo;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    public abstract class BaseComboActionSettings : IComboActionSettings, IActionConditionSettings

    {
        protected BaseComboActionSettings()
        {
            // Defaults to int.MaxValue instead of null, though the nullable type still lets null
            // be set later.
            LackingGroupsToSuggest = int.MaxValue;
        }

        public string Name { get; set; }
        public Guid? CategoryId { get; set; }
        public int? LackingGroupsToSuggest { get; set; }
        public ComboPriceModificationType PriceModificationType { get; set; }
        public decimal PriceModificationQuantity { get; set; }
        public bool IncludeModifiers { get; set; }
        public string Code { get; set; }
		public string KitchenTag { get; set; }
        public bool IsDiscountsIncompatible { get; set; }
		public int SortOrder { get; set; }
		/// <summary>
		/// Exposed as IEnumerable, so callers such as the case constructor use Count() and
		/// ElementAt() to index it.
		/// </summary>
		public abstract IEnumerable<IComboGroup> Groups { get; set; }
		public abstract ComboSizeScale SizeScale { get; set; }
	}
}
