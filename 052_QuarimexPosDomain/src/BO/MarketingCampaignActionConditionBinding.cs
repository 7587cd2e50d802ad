namespace Quarimex.Pos.Domain.BO
{
    using System.Collections.Generic;


    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a binding between actions and conditions (AND condition) in marketing campaign.
    /// </summary>
    public class MarketingCampaignActionConditionBinding : BaseEntity
    {
        /// <summary>
        /// Both lists start empty, so Actions and Conditions never return null on a new binding.
        /// NHibernate may later replace them with its own collections through the protected
        /// setters.
        /// </summary>
        private IList<MarketingCampaignAction> actionsList = new List<MarketingCampaignAction>();
        private IList<MarketingCampaignCondition> conditionsList = new List<MarketingCampaignCondition>();

        /// <summary>
        /// Marketing campaign that contains the binding.
        /// </summary>
        public virtual MarketingCampaign MarketingCampaign { get; set; }

        /// <summary>
        /// Actions.
        /// </summary>
        public virtual IList<MarketingCampaignAction> Actions
        {
            // This getter has no setter, so callers change the list in place. When NHibernate
            // loads the entity, ActionsList sets the backing field, and this property then returns
            // that same list.
            get
            {
                return this.actionsList;
            }
        }

        /// <summary>
        /// Actions needed for NHibernate. Do not use.
        /// </summary>
        protected virtual IList<MarketingCampaignAction> ActionsList
        {
            get
            {
                return this.actionsList;
            }

            // NHibernate maps this protected setter, which swaps the backing field that the public
            // Actions property reads.
            set
            {
                this.actionsList = value;
            }
        }

        /// <summary>
        /// Conditions.
        /// </summary>
        public virtual IList<MarketingCampaignCondition> Conditions
        {
            get
            {
                return this.conditionsList;
            }
        }

        /// <summary>
        /// Activation priority.
        /// </summary>
        public virtual int Priority { get; set; }

        /// <summary>
        /// Should stop the execution of further actions.
        /// </summary>
        public virtual bool StopFurtherExecution { get; set; }

        /// <summary>
        /// Conditions needed for NHibernate. Do not use.
        /// </summary>
        protected virtual IList<MarketingCampaignCondition> ConditionsList
        {
            get
            {
                return this.conditionsList;
            }
            
            // This setter sets the backing field for Conditions. Code outside the class cannot
            // replace the list, because the public property has only a getter.
            set
            {
                this.conditionsList = value;
            }
        }

        /// <summary>
        /// Section for which the campaign is effective. Null if the campaign is effective for all sections.
        /// </summary>
        public virtual Section Section { get; set; }
    }
}
