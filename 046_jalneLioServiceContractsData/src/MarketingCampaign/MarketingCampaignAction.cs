/*
 * Describes one action attached to a campaign binding: its type name, a settings string, a
 * description, and an optional name, section and warning flag.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class MarketingCampaignAction
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public Guid? BindingId { get; set; }

        [DataMember(IsRequired = true)]
        public string TypeName { get; set; }

        [DataMember(IsRequired = true)]
        public string Settings { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = false)]
        public string Name { get; set; }

        [DataMember(IsRequired = false)]
        public ActionConditionSection Section { get; set; }

        /// <summary>
        /// Only this member has an explicit wire name, anyWarnings; the others are sent under their
        /// property names.
        /// </summary>
        [DataMember(Name = "anyWarnings", IsRequired = false)]
        public bool AnyWarnings { get; set; }
    }
}
