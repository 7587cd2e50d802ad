/*
 * Abstract base for a combo group with id, name, main and optional flags and allowed sizes;
 * subclasses provide the product list.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    public abstract class BaseComboGroup : IComboGroup

    {
        protected BaseComboGroup()
        {
            // Name starts as an empty string, while AvailableInSizes has no default and stays null
            // until set.
            Name = string.Empty;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsMainGroup { get; set; }
        public string[] AvailableInSizes { get; set; }
        public abstract IEnumerable<IComboProduct> Products { get; set; }
        public bool IsOptionalGroup { get; set; }
    }
}
