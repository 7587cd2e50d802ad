using System.Globalization;
using System.Resources;

namespace Brarovo.Framework.Lite.Properties
{
    /// <summary>
    /// Strings of the currency names, read from CurrencyResources.resx.
    /// </summary>
    internal static class CurrencyResources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first use. The base name must match the embedded resx name, or
                // GetString throws MissingManifestResourceException.
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Brarovo.Framework.Lite.Properties.CurrencyResources",
                        typeof(CurrencyResources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Null means the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string CurrencyEvreRiaBonus => ResourceManager.GetString("CurrencyEvreRiaBonus", Culture);
    }
}
