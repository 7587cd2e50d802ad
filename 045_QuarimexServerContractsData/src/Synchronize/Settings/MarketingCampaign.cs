/*
 * Describes a marketing campaign for settings synchronization. It can be serialized by
 * DataContract under the named members, or by MessagePack as an array ordered by the Key indexes.
 * Besides its id, names, bill comment, period and program id, it carries three separate lists of
 * action-condition bindings and an optional reference to a hold campaign.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [DataContract]
    [MessagePackObject()]
    public class MarketingCampaign {

        [Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [Key(1)]
        [DataMember(Name = "isActive", IsRequired = true)]
        public bool IsActive { get; set; }

        [Key(2)]
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [Key(3)]
        [DataMember(Name = "periodFrom", IsRequired = true)]
        public DateTime PeriodFrom { get; set; }

        /// <summary>
        /// This is the only end of the period that may be absent: it is nullable and optional in
        /// the DataContract form, while PeriodFrom is required.
        /// </summary>
        [Key(4)]
        [DataMember(Name = "periodTo", IsRequired = false)]
        public DateTime? PeriodTo { get; set; }

        [Key(5)]
        [DataMember(Name = "nameForUser", IsRequired = true)]
        public string NameForUser { get; set; }

        [Key(6)]
        [DataMember(Name = "billComment", IsRequired = true)]
        public string BillComment { get; set; }

        [Key(7)]
        [DataMember(Name = "bindings", IsRequired = true)]
        public IList<MarketingCampaignActionConditionBinding> Bindings { get; set; }

        [Key(8)]
        [DataMember(Name = "overdraftBindings", IsRequired = true)]
        public IList<MarketingCampaignActionConditionBinding> OverdraftBindings { get; set; }

        [Key(9)]
        [DataMember(Name = "programId", IsRequired = true)]
        public Guid ProgramId { get; set; }

        [Key(10)]
        [DataMember(Name = "canHoldMoney", IsRequired = true)]
        public bool CanHoldMoney { get; set; }

        /// <summary>
        /// Serialized under the member name holdMoneyId. It is nullable and optional, unlike the
        /// required CanHoldMoney flag before it.
        /// </summary>
        [Key(11)]
        [DataMember(Name = "holdMoneyId", IsRequired = false)]
        public Guid? HoldCampaignId { get; set; }

        [Key(12)]
        [DataMember(Name = "registrationBindings", IsRequired = true)]
        public IList<MarketingCampaignActionConditionBinding> RegistrationBindings { get; set; }
    }
}
