using System.Collections.Concurrent;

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
