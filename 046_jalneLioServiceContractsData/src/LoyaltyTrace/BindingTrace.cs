/*
 * Records how one action-condition binding came out during a loyalty calculation trace: the
 * conditions and actions it holds, whether it was satisfied, its StopFurtherExecution flag and a
 * text description of the results. It sits under MarketingCampaignTrace.Bindings and holds lists
 * of ActionTrace and ConditionTrace.
 */
namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class BindingTrace
    {
        /// <summary>
        /// The lists are stored as passed, not copied, so later changes the caller makes to them
        /// show up in the trace.
        /// </summary>
        public BindingTrace(
            Guid id,
            bool stopFurtherExecution,
            IList<ActionTrace> actions,
            IList<ConditionTrace> conditions,
            bool isSatisfied,
            string resultsDescription)
        {
            this.Id = id;
            this.StopFurtherExecution = stopFurtherExecution;
            this.Actions = actions;
            this.Conditions = conditions;
            this.IsSatisfied = isSatisfied;
            this.ResultsDescription = resultsDescription;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "actions")]
        public IList<ActionTrace> Actions { get; set; }

        [DataMember(Name = "conditions")]
        public IList<ConditionTrace> Conditions { get; set; }

        [DataMember(Name = "isSatisfied")]
        public bool IsSatisfied { get; set; }

        [DataMember(Name = "stopFurtherExecution")]
        public bool StopFurtherExecution { get; set; }

        [DataMember(Name = "resultsDescription")]
        public string ResultsDescription { get; set; }
    }
}
