/*
 * Binds lists of actions and conditions to one campaign, together with a priority, a
 * StopFurtherExecution flag and an optional section. The public constructor supplies a fresh id
 * and empty lists; the private one supplies neither.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MarketingCampaignActionConditionBinding
    {
        /// <summary>
        /// Leaves Id as Guid.Empty and both lists null, and outside code cannot call it.
        /// </summary>
        private MarketingCampaignActionConditionBinding()
        {
        }

        public MarketingCampaignActionConditionBinding(Guid marketingCampaignId)
        {
            // Each instance gets a new random id, so two bindings built for the same campaign
            // still differ. Id is not required in incoming data.
            this.Id = Guid.NewGuid();
            this.MarketingCampaignId = marketingCampaignId;
            // The lists start empty rather than null, so actions and conditions can be added right
            // away.
            this.Actions = new List<MarketingCampaignAction>();
            this.Conditions = new List<MarketingCampaignActionCondition>();
        }

        [DataMember(IsRequired = false)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public Guid MarketingCampaignId { get; set; }

        [DataMember(IsRequired = true)]
        public int Priority { get; set; }

        [DataMember(IsRequired = true)]
        public bool StopFurtherExecution { get; set; }

        [DataMember(IsRequired = true)]        
        public List<MarketingCampaignAction> Actions { get; set; }

        [DataMember(IsRequired = true)]        
        public List<MarketingCampaignActionCondition> Conditions { get; set; }

        [DataMember(IsRequired = false)]
        public ActionConditionSection Section { get; set; }
    }
}
