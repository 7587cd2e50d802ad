/*
 * In-process pairing of a MarketingCampaign with a CorporateNutritionOrganization; it has no
 * serializer attributes, and the constructor stores both arguments unchecked in get-only
 * properties.
 */
namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
  public class MarketingCampaignWithCno
  {
    public MarketingCampaignWithCno(MarketingCampaign marketingCampaign, CorporateNutritionOrganization.CorporateNutritionOrganization corporateNutritionOrganization)
    {
      MarketingCampaign = marketingCampaign;
      CorporateNutritionOrganization = corporateNutritionOrganization;
    }

    public MarketingCampaign MarketingCampaign { get; }

    public CorporateNutritionOrganization.CorporateNutritionOrganization CorporateNutritionOrganization { get; }
  }
}
