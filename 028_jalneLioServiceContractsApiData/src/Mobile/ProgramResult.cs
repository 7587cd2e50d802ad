/*
 * Summarizes one marketing campaign's result for the mobile API: its id and name, upsale offers,
 * free products and manual conditions. All five members are required on the wire, yet the
 * constructor does not check the arrays.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    [DataContract(Name = "programResult")]
    public sealed class ProgramResult
    {
        public ProgramResult(Guid marketingCampaignId, string name, Upsale[] upsales, FreeProduct[] freeProducts, ManualCondition[] manualConditions)
        {
            MarketingCampaignId = marketingCampaignId;
            Name = name;
            Upsales = upsales;
            // FreeProduct resolves to a type in this Mobile namespace or an enclosing one; without
            // a using directive it cannot be the LoyaltyResult class of the same name.
            FreeProducts = freeProducts;
            ManualConditions = manualConditions;
        }

        [DataMember(Name = "marketingCampaignId", IsRequired = true)]
        public Guid MarketingCampaignId { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "upsales", IsRequired = true)]
        public Upsale[] Upsales { get; set; }

        [DataMember(Name = "freeProducts", IsRequired = true)]
        public FreeProduct[] FreeProducts { get; set; }

        [DataMember(Name = "manualConditions", IsRequired = true)]
        public ManualCondition[] ManualConditions { get; set; }
    }
}
