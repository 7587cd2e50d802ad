namespace jalneLio.Service.Contracts.CompanyExport.Data
{
    /// <summary>
    /// Kind of a web promotion of a marketing campaign, as exported; values as in
    /// jalneLio.Domain.BO.MarketingCampaign.BraratroWebPromotionType.
    /// </summary>
    public enum BraratroWebPromotionType
    {
        None = 0,
        Main = 1,
        Ranks = 2,
        BasePromotion = 3,
        NthDishPromotion = 4,
        WelcomeBonusPromotion = 5,
        ManualPromotion = 6,
        BirthdayPromotion = 7,
        FreeNthDishPromotion = 8,
        HappyHourPromotion = 9
    }
}
