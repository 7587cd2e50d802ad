/*
 * Describes an applicable marketing campaign, keeping its wallet and program data in flat
 * properties.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "applicableMarketingCampaignInfo")]
    public sealed class ApplicableMarketingCampaignInfo
    {
        /// <summary>
        /// System.Text.Json ignores DataMember, so only this property gets the lowercase name "id"
        /// there; the others keep their property names.
        /// </summary>
        [DataMember(Name = "id")]
        [JsonPropertyName("id")]
        public Guid MarketingCampaignId { get; set; }

        [DataMember(Name = "walletInfos")]
        [Obsolete("Совместимость со старыми фронтами, теперь используется WalletInfo")]
        public WalletInfo[] WalletInfos
        {
            // Builds a new one-element array from the flat properties on every read; the empty
            // setter drops incoming data, so a deserialized walletInfos never reaches the object.
            get => new WalletInfo[] { new WalletInfo(WalletId, ProgramName, ProgramType, PaymentLimit, Refill, ExchangeRate)};
            private set { }
        }

        [DataMember(Name = "walletId")]
        public Guid WalletId { get; set; }

        [DataMember(Name = "programName", IsRequired = false)]
        public string ProgramName { get; set; }

        [DataMember(Name = "programType", IsRequired = false)]
        public ProgramType ProgramType { get; set; }

        [DataMember(Name = "paymentLimit")]
        public PaymentLimit PaymentLimit { get; set; }

        [DataMember(Name = "refill")]
        public Refill Refill { get; set; }

        [DataMember(Name = "order")]
        public int Order { get; set; }

        [DataMember(Name = "needVerifyGuest")]
        public bool NeedVerifyGuest { get; set; }

        [DataMember(Name = "exchangeRate", IsRequired = false)]
        public int? ExchangeRate { get; set; }
    }
}
