/*
 * Holds one campaign's part of a loyalty calculation trace: the campaign's id and name and the
 * BindingTrace entries recorded for it. ProgramTrace lists these.
 */
namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class MarketingCampaignTrace
    {
        /// <summary>
        /// The bindings list is kept by reference, not copied.
        /// </summary>
        public MarketingCampaignTrace(
            Guid id,
            string name,
            IList<BindingTrace> bindings)
        {
            this.Id = id;
            this.Name = name;
            this.Bindings = bindings;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "bindings")]
        public IList<BindingTrace> Bindings { get; set; }
    }
}
