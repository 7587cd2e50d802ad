/*
 * Carries one campaign condition with the same shape as MarketingCampaignAction: an id, a type
 * name and a settings string kept as unparsed text, all through overridable virtual properties.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [MessagePackObject()]
    [DataContract]
    public class MarketingCampaignCondition {

        [Key(0)]
        [DataMember(Name = "id", IsRequired = true)]
        public virtual Guid Id { get; set; }

        [Key(1)]
        [DataMember(Name = "typeName", IsRequired = true)]
        public virtual string TypeName { get; set; }

        [Key(2)]
        [DataMember(Name = "settings", IsRequired = true)]
        public virtual string Settings { get; set; }
    }
}
