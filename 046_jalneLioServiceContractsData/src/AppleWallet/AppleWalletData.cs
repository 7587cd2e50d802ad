/*
 * Top-level wallet payload: the program, its organization, a Google Pay flag, the culture name of
 * a pattern organization and the form settings. Each member is required under a camelCase wire
 * name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public class AppleWalletData
    {
        [DataMember(Name = "appleWalletProgram", IsRequired = true)]
        public AppleWalletProgram AppleWalletProgram { get; set; }

        [DataMember(Name = "organization", IsRequired = true)]
        public Organization Organization { get; set; }

        [DataMember(Name = "isUsedGooglePay", IsRequired = true)]
        public bool IsUsedGooglePay { get; set; }

        [DataMember(Name = "patternOrganizationCultureName", IsRequired = true)]
        public string PatternOrganizationCultureName { get; set; }

        [DataMember(Name="braratroWalletFormSettings", IsRequired =true)]
        public BraratroWalletFormSettings BraratroWalletFormSettings { get; set; }
    }
}
