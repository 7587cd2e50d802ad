namespace Quarimex.Pos.Domain.BO
{
    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Contains configuration for interface <see cref="MarketingCampaigns.Conditions.IMarketingCampaignCondition"/>.
    /// Represents a condition in marketing campaign.
    /// </summary>
    public class MarketingCampaignCondition : BaseEntity
    {
        /// <summary>
        /// Actions and conditions that form an expression.
        /// </summary>
        public virtual MarketingCampaignActionConditionBinding Binding { get; set; }

        /// <summary>
        /// Name of the type that implements interface <see cref="MarketingCampaigns.Conditions.IMarketingCampaignCondition"/>.
        /// </summary>
        public virtual string TypeName { get; set; }

        /// <summary>
        /// Serialized data that is passed to interface <see cref="MarketingCampaigns.IMarketingCampaignElement"/>
        /// implementation.
        /// </summary>
        public virtual string Settings { get; set; }
    }
}
