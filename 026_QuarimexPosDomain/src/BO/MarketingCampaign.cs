/*
 * Synced marketing campaign with an active flag, a start date and an optional end date, names and
 * a bill comment, a money-hold flag and id, its Program, and a list of action/condition bindings.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO {        

    public class MarketingCampaign : BaseSyncedRevisionEntity {
        /// <summary>
        /// Starts Bindings as an empty list, so callers can add to it straight after construction
        /// without a null check.
        /// </summary>
        public MarketingCampaign()
        {
            this.Bindings = new List<MarketingCampaignActionConditionBinding>();
        }
        
        public virtual bool CanHoldMoney { get; set; }
        public virtual Guid? HoldCampaignId { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime PeriodFrom { get; set; }
        public virtual DateTime? PeriodTo { get; set; }
        public virtual string NameForUser { get; set; }
        public virtual string BillComment { get; set; }
        public virtual Program Program { get; set; }
        public virtual IList<MarketingCampaignActionConditionBinding> Bindings { get; set; }

        /// <summary>
        /// Formats as "Name (Id)".
        /// </summary>
        public override string ToString()
        {
            return $"{Name} ({Id})";
        }
    }
}
