/*
 * Combo product with no members beyond BaseComboProduct; KnownType registers it for serialization.
 */
using System.Runtime.Serialization;
using LoyaltyProgramEngine.Actions.BaseCombo;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Actions
{
    [KnownType(typeof(ComboProduct))]
    public class ComboProduct : BaseComboProduct
    {
    }
}
