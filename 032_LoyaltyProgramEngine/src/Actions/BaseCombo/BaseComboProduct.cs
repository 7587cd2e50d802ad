/*
 * Holds the base rules for whether an order item can fill a combo product slot. The type must
 * match, a non-blank Size must equal the item's size ignoring case, and no modifier of the item
 * may be listed in ForbiddenModifiers. IsSatisfies is virtual, and comboSizeScale is not read in
 * this implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.BaseCombo
{
    public abstract class BaseComboProduct : IComboProduct

    {
        protected BaseComboProduct()
        {
            // The chained assignment sets all three strings to empty, so the blank checks below
            // see empty rather than null.
            Size = ForbiddenModifiers = Mask = String.Empty;
        }

        public ComboProductType Type { get; set; }
        public string Mask { get; set; }
        public ComboSizeMapItem[] SizeMap { get; set; }
        public string Size { get; set; }
        public string ForbiddenModifiers { get; set; }
        public decimal? PriceModificationAmount { get; set; }

        public virtual bool IsSatisfies(OrderItem item, IEnumerable<OrderItem> modifiers, string comboSizeScale = null)
        {
            if (IsSatisfiesByType(item) == false)
                return false;
            // A blank Size accepts an item of any size.
            if (string.IsNullOrWhiteSpace(Size) == false &&
                String.Equals(Size, item.Size, StringComparison.OrdinalIgnoreCase) == false)
                return false;


            return string.IsNullOrWhiteSpace(ForbiddenModifiers) || CheckForbiddenModifiers(modifiers);
        }

        protected bool CheckForbiddenModifiers(IEnumerable<OrderItem> modifiers)
        {
            // Null modifiers count as passing, since there is nothing to forbid.
            if (modifiers == null)
            {

                return true;
            }

            // ForbiddenModifiers is split on ';' and each entry is trimmed, so "cheese; onion"
            // rejects an item with a modifier whose product code is "Onion".
            var isByComboModifier = ForbiddenModifiers
                .Split(';')
                .Select(s => s.Trim())
                .Any(forbiddenModifier => modifiers
                    .Any(m => String.Equals(m.ProductCode, forbiddenModifier, StringComparison.OrdinalIgnoreCase)));
            
            return !isByComboModifier;
        }

        protected bool IsSatisfiesByType(OrderItem item)
        {
            // Only the Product type is handled, comparing Mask to the whole product code ignoring
            // case; any other type throws ArgumentOutOfRangeException.
            switch (Type)
            {
                case ComboProductType.Product:
                    return String.Equals(item.ProductCode, Mask, StringComparison.OrdinalIgnoreCase);
            }
            throw new ArgumentOutOfRangeException();
        }

        public int Position { get; set; }
        
    }
}
