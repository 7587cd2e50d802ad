namespace LoyaltyProgramEngine.Context
{
    public interface IOverdraftContext
    {
        /// <summary>
        /// Overdraft allowed by the campaign's overdraft bindings, or null when there is none.
        /// </summary>
        decimal? GetOverdraftLimit(MarketingCampaignInfo mcInfo);
    }
}
