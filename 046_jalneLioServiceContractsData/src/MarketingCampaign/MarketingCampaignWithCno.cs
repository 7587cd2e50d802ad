/*
 * Pairs a campaign with a CorporateNutritionOrganization in getter-only properties set once by the
 * constructor. Like MarketingCampaignWithBindings, it has no data contract attributes.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    public class MarketingCampaignWithCno
    {
        public MarketingCampaignWithCno(MarketingCampaign marketingCampaign, CorporateNutritionOrganization corporateNutritionOrganization)
        {
            this.MarketingCampaign = marketingCampaign;
            this.CorporateNutritionOrganization = corporateNutritionOrganization;
        }

        public MarketingCampaign MarketingCampaign { get; }

        public CorporateNutritionOrganization CorporateNutritionOrganization { get; }
    }
}
