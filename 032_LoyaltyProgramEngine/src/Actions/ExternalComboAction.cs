/*
 * Combo action for external combos whose settings arrive as JSON. SetSettings reads the JSON under
 * the ComboModel key and normalizes it, and FromString replaces the current settings from a JSON
 * string and then runs the update handler. ValidateSettings checks the current settings, through
 * both ComboSettings and Settings, and returns the first error message it finds, or null when
 * every check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.ExternalCombo;
using LoyaltyProgramEngine.Context.Action;
using Newtonsoft.Json;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    public class ExternalComboAction : BaseComboAction<ExternalComboActionSettings>
    {
        protected override ExternalComboActionSettings SetSettings(Dictionary<string, string> values)
        {
            // The values dictionary must contain ComboModel; a missing key throws
            // KeyNotFoundException.
            var settings = JsonConvert.DeserializeObject<ExternalComboActionSettings>(values["ComboModel"]);
            // An empty Guid category is stored as null, so later code sees an absent category in
            // only one form.
            if (settings.CategoryId == Guid.Empty)
            {
                settings.CategoryId = null;
            }
            // Per-product price amounts are kept only for FixedPrice; for any other type every
            // product's amount is cleared.
            if (settings.PriceModificationType != ComboPriceModificationType.FixedPrice)
            {
                foreach (var product in settings.Groups.SelectMany(g => g.Products))
                {
                    product.PriceModificationAmount = null;
                }
            }
            // A missing count of lacking groups to suggest is replaced with int.MaxValue.
            settings.LackingGroupsToSuggest = settings.LackingGroupsToSuggest ?? int.MaxValue;
            return settings;
        }

        public void FromString(string settingsString)
        {
            // A null deserialization result keeps the current settings, yet
            // Settings_SettingsUpdated runs either way.
            var settings = JsonConvert.DeserializeObject<ExternalComboActionSettings>(settingsString);
            if (settings != null)
            {
                InternalSettings.CurrentSettings = settings;
            }
            Settings_SettingsUpdated();
        }

        /// <summary>
        /// Checks run in this order and stop at the first failure: name, non-empty groups, price
        /// modification type, product codes per group, then combo sizes. For example, a combo named
        /// Lunch with type FixedPrice fails at the third check even if its groups hold products
        /// with empty codes.
        /// </summary>
        public string ValidateSettings()
        {
            if (ComboSettings.Name.IsNullOrWhiteSpace())
            {
                return "Combo name can't be empty";
            }
            if (!ComboSettings.Groups.Any())
            {
                return "Combo can't contain empty groups";
            }
            if (Settings.PriceModificationType != ComboPriceModificationType.FixedCustomPositionPrice)
            {
                return "External combo doesn't support any price modification type except FixedCustomPositionPrice";
            }
            // A group fails when it has no products, or when any of its products has a blank Mask.
            // The message lists the names of the failing groups, joined by commas.
            var incorrectGroups = Settings.Groups
                .Where(g => !g.Products.Any() || g.Products.Any(cp => cp.Mask.IsNullOrWhiteSpace()))
                .Select(g => g.Name).ToArray();
            if (incorrectGroups.Any())
            {
                return "Groups " + string.Join(",", incorrectGroups) + " contain products with empty code.";
            }
            // Size checks run only when the combo has a non-empty size scale; otherwise the else
            // branch rejects any non-blank combo size in any mapping.
            if (ComboSettings.SizeScale != null && !ComboSettings.SizeScale.Sizes.IsNullOrEmpty())
            {
                var validSizes = ComboSettings.SizeScale.Sizes.ToArray();
                var products = Settings.Groups.SelectMany(g => g.Products).ToArray();
                // Collects the distinct non-blank combo sizes found in product size maps that are
                // missing from the scale, compared case-sensitively. For example, a scale of S and
                // M with mapping rows S, L and L reports L.
                var incorrectSizes = products
                    .Where(p => p.SizeMap != null)
                    .SelectMany(p => p.SizeMap)
                    .Select(m => m.ComboSize)
                    .Where(size => !size.IsNullOrWhiteSpace())
                    .Distinct()
                    .Where(size => !validSizes.Contains(size))
                    .ToArray();
                if (incorrectSizes.Any())
                {
                    return "Products contain incorrect combo sizes: " + string.Join(",", incorrectSizes) + ".";
                }
                foreach (var product in products)
                {
                    // A product without a size map is treated as having no rows, so every check
                    // below passes for it.
                    var mappings = product.SizeMap?.ToArray() ?? Array.Empty<ComboSizeMapItem>();
                    foreach (var mapping in mappings)
                    {
                        // A row that has a product size but no combo size is rejected. A row with
                        // both sizes blank is allowed, but only once, as checked below.
                        if (mapping.ComboSize.IsNullOrWhiteSpace() && !mapping.ProductSize.IsNullOrWhiteSpace())
                        {
                            return "Product " + product.Mask + " can't contain empty combo size in SizeMap.";
                        }
                    }
                    // A non-empty map needs at least one row without a price category. For
                    // example, two rows that both carry categories fail here.
                    if (mappings.Length > 0 && mappings.Count(m => !m.PriceCategoryId.HasValue) == 0)
                    {
                        return "Product " + product.Mask + " has no default price (w/o applied price category)";
                    }
                    // More than one row with both sizes blank is rejected.
                    if (mappings.Count(m => m.ComboSize.IsNullOrWhiteSpace() && m.ProductSize.IsNullOrWhiteSpace()) > 1)
                    {
                        return "Product " + product.Mask + " can't contain few prices";
                    }
                }
            }
            else if (ComboSettings.Groups.SelectMany(g => g.Products).Where(p => p.SizeMap != null).SelectMany(p => p.SizeMap).Any(map => !map.ComboSize.IsNullOrWhiteSpace()))
            {
                return "Product mapping can't contain combo size while combo " + ComboSettings.Name + " haven't size scale.";
            }
            // Null tells the caller that every check passed.
            return null;
        }
    }
}
