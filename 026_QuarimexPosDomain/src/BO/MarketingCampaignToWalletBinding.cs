/*
 * Link between a marketing campaign and a wallet. It is marked Obsolete in favour of
 * MarketingCampaign.Program.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO
{
    [Obsolete("Use MarketingCampaign.Program instead")]
    public class MarketingCampaignToWalletBinding : BaseEntity
    {
        protected MarketingCampaignToWalletBinding()
        {
        }

        /// <summary>
        /// Rejects a null campaign or wallet with ArgumentNullException before assigning either, so
        /// a newly built binding has both references set.
        /// </summary>
        public MarketingCampaignToWalletBinding(MarketingCampaign marketingCampaign, Wallet wallet)
        {
            if (marketingCampaign == null)
            {
                throw new ArgumentNullException(nameof(marketingCampaign));
            }
            if (wallet == null)
            {
                throw new ArgumentNullException(nameof(wallet));
            }
            MarketingCampaign = marketingCampaign;
            Wallet = wallet;
        }

        public virtual MarketingCampaign MarketingCampaign { get; set; }
        public virtual Wallet Wallet { get; set; }
    }
}
