/*
 * Holds the required-form-fields mask, serialized under the wire name formRequiredFields rather
 * than the property name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public class BraratroWalletFormSettings
    {
        [DataMember(Name = "formRequiredFields", IsRequired = true)]
        public BraratroWalletFormRequiredFieldsMask FormRequiredFieldsMask { get; set; }
    }
}
