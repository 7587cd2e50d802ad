/*
 * One condition of a campaign binding, described by a type name and a settings string.
 */
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO
{
    public class MarketingCampaignCondition : BaseEntity
    {
	    public virtual MarketingCampaignActionConditionBinding Binding { get; set; }
	    public virtual string TypeName { get; set; }
	    public virtual string Settings { get; set; }
    }
}
