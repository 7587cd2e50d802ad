/*
 * Combo group whose product list starts as an empty ComboProduct list; KnownType registers the
 * type for data-contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using LoyaltyProgramEngine.Actions.BaseCombo;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Actions
{
    [KnownType(typeof(ComboGroup))]
    public class ComboGroup : BaseComboGroup
    {
        public override IEnumerable<IComboProduct> Products { get; set; } = new List<ComboProduct>();
    }
}
