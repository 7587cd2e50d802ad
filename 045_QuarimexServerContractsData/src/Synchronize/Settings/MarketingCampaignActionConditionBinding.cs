/*
 * Ties a list of actions to a list of conditions under one id, with a priority, a stop flag and a
 * section. MarketingCampaign holds lists of these for its general, overdraft and registration
 * bindings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [MessagePackObject()]
    [DataContract]
    public class MarketingCampaignActionConditionBinding {

        [Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [Key(1)]
        [DataMember(Name = "actions", IsRequired = true)]
        public IList<MarketingCampaignAction> Actions { get; set; }

        [Key(2)]
        [DataMember(Name = "conditions", IsRequired = true)]
        public IList<MarketingCampaignCondition> Conditions { get; set; }

        /// <summary>
        /// These values are only carried here; nothing in this type sorts by Priority or acts on
        /// StopFurtherExecution.
        /// </summary>
        [Key(3)]
        [DataMember(Name = "priority", IsRequired = true)]
        public int Priority { get; set; }

        [Key(4)]
        [DataMember(Name = "stopFurtherExecution", IsRequired = true)]
        public bool StopFurtherExecution { get; set; }

        [Key(5)]
        [DataMember(Name = "section", IsRequired = true)]
        public ActionConditionSection Section { get; set; }
    }
}
