/*
 * Describes one condition attached to a campaign binding, with the same shape as
 * MarketingCampaignAction minus the section and warning members.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class MarketingCampaignActionCondition
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// BindingId may be null but, being required, must still appear in incoming data.
        /// </summary>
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
    }
}
