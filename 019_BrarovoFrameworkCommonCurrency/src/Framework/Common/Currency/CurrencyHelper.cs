using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// Registry of the currencies known to the process, keyed by ISO name, and the grammatical
    /// cases their word forms are kept for.
    /// </summary>
    public static class CurrencyHelper
    {
        private static readonly ConcurrentDictionary<string, ICurrency> Currencies =
            new ConcurrentDictionary<string, ICurrency>();

        /// <summary>
        /// Decimal places of money when no minimum denomination decides them.
        /// </summary>
        public static int DecimalDigits { get; } = 2;

        /// <summary>
        /// Registers the currency under its ISO name; a later currency with the same name replaces
        /// the earlier one.
        /// </summary>
        public static void Register(ICurrency currency)
        {
            Currencies[currency.IsoName] = currency;
        }

        /// <summary>
        /// Stores the resource name of one case; the array is indexed by the case.
        /// </summary>
        public static void SetCase(string[] cases, Case c, string resourceName)
        {
            cases[(int) c] = resourceName;
        }

        /// <summary>
        /// The money with the currency's own decimal places and minimum denomination, e.g.
        /// "1,234.50 р." (digits after the point only where the currency shows them).
        /// </summary>
        public static string MoneyToString(this decimal money, ICurrency currency)
        {
            return MoneyToString(money, currency, currency.FractionalDigits, currency.MinimumDenomination);
        }

        /// <summary>
        /// The money rounded to the minimum denomination (when there is one) and shown with
        /// decimalPartLength digits after the point, followed (or preceded) by the currency's short
        /// name when the currency is shown.
        /// </summary>
        public static string MoneyToString(this decimal money, ICurrency currency, int decimalPartLength, decimal minimumDenomination)
        {
            if (minimumDenomination > 0)
            {
                money = Math.Round(money / minimumDenomination, MidpointRounding.AwayFromZero) * minimumDenomination;
            }

            var digits = currency != null && !currency.ShowFractionalPart ? 0 : Math.Max(decimalPartLength, 0);
            var sum = money.ToString("N" + digits, CultureInfo.CurrentCulture);
            if (currency == null || !currency.ShowCurrency || string.IsNullOrEmpty(currency.ShortName))
            {
                return sum;
            }

            return currency.ShowCurrencyAfterSum ? sum + " " + currency.ShortName : currency.ShortName + " " + sum;
        }

        /// <summary>
        /// Names the currency with everything that tells it apart from others: ISO name, short name
        /// and decimal places.
        /// </summary>
        public static string GetFullName(ICurrency currency)
        {
            return $"{currency.IsoName}|{currency.ShortName}|{currency.FractionalDigits}|{currency.MinimumDenomination}";
        }

        /// <summary>
        /// Word forms after a number: 1 рубль, 2 рубля, 5 рублей.
        /// </summary>
        public enum Case
        {
            NominativeOne,
            GenetiveOne,
            GenetiveMany
        }

        /// <summary>
        /// Resource names of the word forms of the main (senior) and fractional (junior) unit.
        /// </summary>
        public sealed class CurrencyCasesInfo
        {
            public bool Male { get; }
            public string DescriptionResName { get; }
            public string[] SeniorCases { get; }
            public string[] JuniorCases { get; }

            public CurrencyCasesInfo(bool male, string descriptionResName)
            {
                Male = male;
                DescriptionResName = descriptionResName;
                SeniorCases = new string[3];
                JuniorCases = new string[3];
            }
        }
    }
}
