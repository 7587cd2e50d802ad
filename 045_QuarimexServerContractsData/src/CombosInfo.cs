/*
 * Collects every combo specification and combo category, plus optional warnings. It is serialized
 * as comboInfo, while the class is named CombosInfo.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "comboInfo")]
    public sealed class CombosInfo
    {
        /// <summary>
        /// All combo specifications, including implicit
        /// </summary>
        [DataMember(Name = "comboSpecifications", IsRequired = true)]
        public ComboSpecification[] ComboSpecifications { get; set; }

        /// <summary>
        /// Categories are required, but ComboSpecification.CategoryId is nullable, so a
        /// specification may point to none of these categories.
        /// </summary>
        [DataMember(Name = "comboCategories", IsRequired = true)]
        public ComboCategory[] ComboCategories { get; set; }

        /// <summary>
        /// Warnings grouped by CorrelationId
        /// </summary>
        [DataMember(Name = "warnings", IsRequired = false)]
        public WarningInfo[] Warnings { get; set; }
    }
}
