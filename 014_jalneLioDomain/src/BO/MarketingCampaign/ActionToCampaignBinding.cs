/*
 * Binds an action to a campaign with two revision numbers; Revision is the larger, e.g. action 7
 * and binding 12 give 12.
 */
using System;

namespace jalneLio.Domain.BO.MarketingCampaign
{
    public class ActionToCampaignBinding : jalneLio.Common.Domain.BO.DB.IRevision
    {
        public Guid Id { get; set; }
        public Guid ActionId { get; set; }
        public Guid CampaignId { get; set; }
        public long ActionRevision { get; set; }
        public long BindingRevision { get; set; }

        public long Revision => Math.Max(ActionRevision, BindingRevision);
    }
}
