/*
 * Groups the actions and conditions of one binding within a marketing campaign, plus a
 * StopFurtherExecution flag. MarketingCampaignInfo holds arrays of these for order, periodic,
 * overdraft and guest registration bindings.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class MarketingCampaignActionConditionBindingInfo
    {
        private MarketingCampaignActionConditionBindingInfo()
        {
        }

        /// <summary>
        /// Both arrays hold MarketingCampaignActionInfo entries and are stored by reference, with
        /// no null checks.
        /// </summary>
        public MarketingCampaignActionConditionBindingInfo(Guid? id, bool stopFurtherExecution,
                            MarketingCampaignActionInfo[] actions, MarketingCampaignActionInfo[] conditions)
        {
            Id = id;
            StopFurtherExecution = stopFurtherExecution;
            Actions = actions;
            Conditions = conditions;
        }

        [DataMember(Name = "id")]
        public Guid? Id { get; set; }

        [DataMember(Name = "stopFurtherExecution")]
        public bool StopFurtherExecution { get; set; }

        [DataMember(Name = "actions")]
        public MarketingCampaignActionInfo[] Actions { get; set; }

        [DataMember(Name = "conditions")]
        public MarketingCampaignActionInfo[] Conditions { get; set; }
    }
}
