/*
 * Carries the combo catalog in one contract: an array of combo specifications and an array of
 * combo categories, both required when deserialized.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "comboInfo")]
    public sealed class CombosInfoResult
    {
        [DataMember(Name = "comboSpecifications", IsRequired = true)]
        public ComboSpecification[] ComboSpecifications { get; set; }

        [DataMember(Name = "comboCategories", IsRequired = true)]
        public ComboCategory[] ComboCategories { get; set; }
    }
}
