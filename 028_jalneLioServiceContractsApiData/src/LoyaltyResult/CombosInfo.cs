/*
 * Bundles combo specifications with their categories and optional warnings.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CombosInfo
    {
        public CombosInfo(ComboSpecification[] comboSpecifications, ComboCategory[] comboCategories, WarningInfo[] warnings)
        {
            ComboSpecifications = comboSpecifications ?? throw new ArgumentNullException(nameof(comboSpecifications));
            ComboCategories = comboCategories ?? throw new ArgumentNullException(nameof(comboCategories));
            // Warnings is not checked and may be null, while the two arrays above must be
            // non-null.
            Warnings = warnings;
        }

        [DataMember(Name = "comboSpecifications")]
        public ComboSpecification[] ComboSpecifications { get; private set; }

        [DataMember(Name = "comboCategories")]
        public ComboCategory[] ComboCategories { get; private set; }

        /// <summary>
        /// Serialized under the key Warnings with a capital W, so clients must match that exact
        /// casing.
        /// </summary>
        [DataMember(Name = "Warnings")]
        public WarningInfo[] Warnings { get; private set; }
    }
}
