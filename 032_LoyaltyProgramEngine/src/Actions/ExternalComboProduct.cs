/*
 * Combo product for external combos. Besides the type check, a match also tests the order item's
 * size against the size map rows for the requested combo size, and then tests forbidden modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    [KnownType(typeof(ExternalComboProduct))]
    public class ExternalComboProduct : BaseComboProduct
    {
        public override bool IsSatisfies(OrderItem item, IEnumerable<OrderItem> modifiers, string comboSize = null)
        {
            if (!IsSatisfiesByType(item))
            {
                return false;
            }
            // The size check applies only when a combo size is given and the map has rows. Row
            // combo sizes must equal it exactly, while product sizes are compared ignoring case.
            // For example, with rows M to Large and M to XL, an item of size large matches combo
            // size M. If no row names the combo size, the size check passes.
            if (comboSize != null && !SizeMap.IsNullOrEmpty())
            {
                var mappings = SizeMap.Where(map => map.ComboSize == comboSize).ToArray();
                if (mappings.Length > 0 && !mappings.Any(mapping => string.Equals(mapping.ProductSize, item.Size, StringComparison.OrdinalIgnoreCase)))
                {
                    return false;
                }
            }
            // Forbidden modifiers are checked only when the ForbiddenModifiers text is not blank.
            return string.IsNullOrWhiteSpace(ForbiddenModifiers) || CheckForbiddenModifiers(modifiers);
        }
    }
}
