/*
 * Models a campaign as a tree: each campaign holds bindings, and each binding pairs a list of
 * actions with a list of conditions, plus a priority and a stop flag. Actions and conditions share
 * one shape: an id, a type name and settings kept as a string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "marketingCampaign")]
    public class MarketingCampaign
    {
        /// <summary>
        /// IsRequired = true makes DataContractSerializer throw during deserialization when the
        /// member is absent from the input.
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "isActive", IsRequired = true)]
        public bool IsActive { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "bindings", IsRequired = true)]
        public IList<MarketingCampaignActionConditionBinding> Bindings { get; set; }
    }

    [DataContract]
    public class MarketingCampaignActionConditionBinding
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "actions", IsRequired = true)]
        public IList<MarketingCampaignAction> Actions { get; set; }

        [DataMember(Name = "conditions", IsRequired = true)]
        public IList<MarketingCampaignCondition> Conditions { get; set; }

        /// <summary>
        /// Priority and StopFurtherExecution are optional, so absent values deserialize as 0 and
        /// false.
        /// </summary>
        [DataMember(Name = "priority", IsRequired = false)]
        public int Priority { get; set; }

        [DataMember(Name = "stopFurtherExecution", IsRequired = false)]
        public bool StopFurtherExecution { get; set; }
    }

    [DataContract]
    public class MarketingCampaignAction
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "typeName", IsRequired = true)]
        public string TypeName { get; set; }

        /// <summary>
        /// Settings stays an unparsed string, and nothing in this contract interprets it.
        /// </summary>
        [DataMember(Name = "settings", IsRequired = true)]
        public string Settings { get; set; }
    }

    [DataContract]
    public class MarketingCampaignCondition
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "typeName", IsRequired = true)]
        public string TypeName { get; set; }

        [DataMember(Name = "settings", IsRequired = true)]
        public string Settings { get; set; }
    }
}
