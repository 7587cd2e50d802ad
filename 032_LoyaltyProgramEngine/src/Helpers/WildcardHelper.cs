/*
 * Matches order items and plain strings against mask lists separated by ';' or ','. A mask
 * containing '*' or '?' becomes an anchored regular expression, and any other mask must match the
 * whole string, ignoring case. GetAllowedProducts applies WildcardItem masks to decide which order
 * items an action covers, treating combo items on their own terms, and logs the items it filters
 * out. A few helpers report whether masks contain commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Properties;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Helpers
{
    public static class WildcardHelper
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(WildcardHelper), "LoyaltyEngine");

        /// <summary>
        ///     Wildcard symbols.
        /// </summary>
        private static readonly char[] WildChars = new char[] { '*', '?' };

        /// <summary>
        /// An item matches if its code, its name or its category matches the corresponding masks.
        /// Null or empty masks never match, so leaving categoryMasks out adds nothing.
        /// </summary>
        public static bool WildcardsMatch(OrderItem item, string articleMasks, string nameMasks, string categoryMasks = null)
        {
            return (WildcardsMatch(item.ProductCode, articleMasks, false) ||
                    WildcardsMatch(item.ProductName, nameMasks, false)) ||
                   WildcardsMatch(item.ProductCategory, categoryMasks, false);
        }

        /// <summary>
        /// For example, "AB12" checked against "ab*; X" splits into "ab*" and " X", both trimmed,
        /// and the first matches without regard to case, so the result is true.
        /// </summary>
        public static bool WildcardsMatch(string stringToSearch, string searchPhrases, bool isCaseSensitive = false)
        {
            if (string.IsNullOrEmpty(searchPhrases))
            {
                return false;
            }

            if (string.IsNullOrEmpty(stringToSearch))
            {
                return false;
            }

            return searchPhrases.Split(new[] { ';', ',' })
                .ToList()
                .Any(searchPhrase => WildcardMatch(stringToSearch.Trim(), searchPhrase.Trim(), false));
        }

        private static bool WildcardMatch(string stringToSearch, string searchPhrase, bool isCaseSensitive = false)
        {
            // Raises the process-wide Regex cache to at least 1000 entries, so patterns built from
            // the same mask are reused.
            if (System.Text.RegularExpressions.Regex.CacheSize < 1000)
            {
                System.Text.RegularExpressions.Regex.CacheSize = 1000;
            }

            if (searchPhrase.IndexOfAny(WildChars) >= 0)
            {
                System.Text.RegularExpressions.RegexOptions rOpt =
                    System.Text.RegularExpressions.RegexOptions.Compiled;
                if (isCaseSensitive == false)
                {
                    rOpt |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
                }

                // For example, "A*.1?" becomes "^A.*\.1(.{1,1})$": the dot is escaped, '*' matches
                // any run of characters and '?' matches exactly one.
                System.Text.StringBuilder sb = new System.Text.StringBuilder("^" + searchPhrase.Replace(".", "\\.").Replace("*", ".*").Replace("?", "(.{1,1})") + "$");
                var result = System.Text.RegularExpressions.Regex.IsMatch(stringToSearch, sb.ToString(), rOpt);
                // The pattern is anchored at both ends, so a trailing '?' matches exactly one
                // character: "A?" matches "AB" but not "ABC".
                return result;
            }

            // A mask without wildcards has to equal the whole trimmed string.
            return string.Compare(stringToSearch, searchPhrase, !isCaseSensitive) == 0;
        }

        /// <summary>
        /// All returns a copy of every item. OnlySelected keeps non-combo items matched by some
        /// mask, using MatchProductItem for Product programs and Match otherwise. AllExceptSelected
        /// always keeps combo items and keeps other items only when no mask matches them. With no
        /// masks, OnlySelected returns nothing and AllExceptSelected returns everything.
        /// </summary>
        public static LoyaltyOrderItem[] GetAllowedProducts(this WhatToPay productFilter, ICollection<WildcardItem> masks, ICollection<LoyaltyOrderItem> items, string actionDescription = null, ProgramType programType = ProgramType.Bonus, bool logFilteredOut = true)
        {
            LoyaltyOrderItem[] itemsToQuery;
            switch (productFilter)
            {
                case WhatToPay.All:
                    itemsToQuery = items.ToArray();
                    break;
                case WhatToPay.OnlySelected:
                    if (programType == ProgramType.Product)
                    {
                        itemsToQuery = items.Where(item => masks.Any(wi => wi.MatchProductItem(item) && item.ComboInformation == null)).ToArray();
                    }
                    else
                    {
                        itemsToQuery = items.Where(item => masks.Any(wi => wi.Match(item) && item.ComboInformation == null)).ToArray();
                    }
                    break;
                case WhatToPay.AllExceptSelected:
                    itemsToQuery = items.Where(item => item.ComboInformation != null || masks.All(wi => wi.Match(item) == false)).ToArray();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Logging happens only when the count changed; the filtered-out list is found with
            // Except, which relies on item equality.
            if (logFilteredOut && items.Count != itemsToQuery.Length)
            {
                Log.InfoFormat("{0}: there are products filtered out by mask: were {1}, became {2}.\r\nFiltered out products: {3}.", actionDescription, items.Count, itemsToQuery.Length, items.Except(itemsToQuery).AsString());
            }

            return itemsToQuery;
        }

        public static bool ContainsComma(string mask)
        {
            // Null or empty masks are reported as having no comma.
            return !string.IsNullOrEmpty(mask) && mask.Contains(",");
        }

        public static bool ContainsCommaAndSemicolon(string mask)
        {
            // True only when the mask holds both a comma and a semicolon.
            return !string.IsNullOrEmpty(mask) &&
                   mask.Contains(",") &&
                   mask.Contains(";");
        }

        public static bool ContainsAnyCommas(IEnumerable<string> masks)
        {
            return masks.Any(ContainsComma);
        }

        public static bool ContainsAnyCommas(IEnumerable<WildcardWithSizeItem> items)
        {
            // Checks the MaskValue of each item for a comma.
            return ContainsAnyCommas(items.Select(item => item.MaskValue));
        }
    }
}
