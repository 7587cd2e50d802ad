namespace Quarimex.Pos.Domain.BO
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a binding between marketing campaign and wallet.
    /// </summary>
    [Obsolete("Use MarketingCampaign.Program instead")]
    public class MarketingCampaignToWalletBinding : BaseEntity
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected MarketingCampaignToWalletBinding()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketingCampaignToWalletBinding"/> class.
        /// </summary>
        /// <param name="marketingCampaign">Marketing campaign.</param>
        /// <param name="wallet">Wallet.</param>
        public MarketingCampaignToWalletBinding(MarketingCampaign marketingCampaign, Wallet wallet)
            : this()
        {
            // Both arguments are checked before anything is assigned. A failed call therefore
            // throws without leaving a half-filled binding.
            if (marketingCampaign == null)
            {
                throw new ArgumentNullException("marketingCampaign");
            }

            if (wallet == null)
            {
                throw new ArgumentNullException("wallet");
            }

            this.MarketingCampaign = marketingCampaign;
            this.Wallet = wallet;
        }

        /// <summary>
        /// Marketing campaign in this binding.
        /// </summary>
        public virtual MarketingCampaign MarketingCampaign { get; set; }

        /// <summary>
        /// Wallet in this binding.
        /// </summary>
        public virtual Wallet Wallet { get; set; }
    }
}
