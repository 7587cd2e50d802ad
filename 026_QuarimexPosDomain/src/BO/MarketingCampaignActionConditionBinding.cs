/*
 * Groups a campaign's actions and conditions under one priority, one section and one stop flag.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO
{
	
    public class MarketingCampaignActionConditionBinding : BaseEntity
    {
        public virtual MarketingCampaign MarketingCampaign { get; set; }
        
        private IList<MarketingCampaignAction> actionsList = new List<MarketingCampaignAction>();
        /// <summary>
        /// Reads the field on every call. A list swapped in through ActionsList is therefore what
        /// callers see next.
        /// </summary>
        public virtual IList<MarketingCampaignAction> Actions => this.actionsList;

		private IList<MarketingCampaignCondition> conditionsList = new List<MarketingCampaignCondition>();

	    protected virtual IList<MarketingCampaignAction> ActionsList
	    {
		    get { return actionsList; }
		    set { actionsList = value; }
	    }
	    public virtual IList<MarketingCampaignCondition> Conditions => this.conditionsList;
	    /// <summary>
	    /// Same pattern as ActionsList: the protected setter is the only way to replace the list
	    /// that Conditions returns.
	    /// </summary>
	    protected virtual IList<MarketingCampaignCondition> ConditionsList
	    {
		    get { return conditionsList; }
		    set { conditionsList = value; }
	    }

		public virtual int Priority { get; set; }
		public virtual bool StopFurtherExecution { get; set; }
		public virtual Section Section { get; set; }
	}
}
