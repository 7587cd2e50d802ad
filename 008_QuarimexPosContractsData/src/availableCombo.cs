using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>
    /// A combo the order could form, with each group's current filling.
    /// </summary>
    [DataContract(Name = "availableCombo")]
    public class AvailableCombo
    {
        [DataMember(Name = "specificationId")]
        public Guid SpecificationId { get; set; }

        /// <summary>
        /// What order item is assigned to the combo group.
        /// <c>Key</c> is the combo group identifier (comboGroupId).
        /// <c>Value</c> is either an order item identifier (orderItemId) or <c>null</c> if the combo group does not yet have a filling.
        /// </summary>
        [DataMember(Name = "orderItemIds")]
        public Dictionary<Guid, Guid?> OrderItemIds { get; set; }

        /// <summary>
        /// Must be one of the specification's ComboSizes values.
        /// </summary>
        [DataMember(Name = "comboSize")]
        public string ComboSize { get; set; }

        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "kitchenTag")]
        public string KitchenTag { get; set; }

        /// <summary>
        /// Orders combos in the till display; lower values appear first.
        /// </summary>
        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; set; }
    }
}
