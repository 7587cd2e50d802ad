using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Campaign that can apply to a check, together with its wallets.
    /// </summary>
    [DataContract(Name = "applicableMarketingCampaignInfo")]
    public sealed class ApplicableMarketingCampaignInfo
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "walletInfos")]
        public WalletInfo[] WalletInfos { get; set; }

        /// <summary>
        /// Порядок применения акций. Сначала рассчитывается баланс тех акций, у которых этот параметр меньше.
        /// </summary>
        [DataMember(Name = "order")]
        public int Order { get; set; }

        /// <summary>
        /// Tells whether the campaign can hold money.
        /// </summary>
        [DataMember(Name = "canHoldMoney")]
        public bool CanHoldMoney { get; set; }
    }
}
