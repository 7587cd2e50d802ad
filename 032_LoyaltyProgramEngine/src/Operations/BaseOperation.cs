/*
 * Root of every operation. It stores the action id, the campaign id and name, and a bill comment.
 * ToString goes through the virtual AppendToStringBuilder, so each subclass extends the log text
 * by starting from base output. UpdateMarketingCampaignInfo copies the campaign id and name onto
 * the operation.
 */
using System;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class BaseOperation : IAppendableToStringBuilder
    {
        private string actionIdString;

        public abstract string Code { get; }

        public string MarketingCampaignName { get; set; }
        public Guid ActionId { get; }

        public string BillComment { get; set; }

        public Guid MarketingCampaignId { get; set; }

        protected BaseOperation(Guid actionId)
        {
            ActionId = actionId;
        }

        /// <summary>
        /// Cached after the first read; ActionId is get-only, so the cached text stays valid.
        /// </summary>
        public string ActionIdString => actionIdString ?? (actionIdString = ActionId.ToString());

        public override string ToString()
        {
            return AppendToStringBuilder(new StringBuilder()).ToString();
        }

        public virtual StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            return sb.Append(Code, " (", MarketingCampaignName, " - ", ActionIdString, ")");
        }

        /// <summary>
        /// marketingCampaignInfo must be non-null. Both the id and the name are overwritten,
        /// including any id set earlier by a subclass constructor.
        /// </summary>
        public void UpdateMarketingCampaignInfo(MarketingCampaignInfo marketingCampaignInfo)
        {
            MarketingCampaignId = marketingCampaignInfo.Id;
            MarketingCampaignName = marketingCampaignInfo.Name;
        }
    }
}
