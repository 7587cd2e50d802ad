namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    /// <summary>
    /// Section of a marketing campaign an action-condition binding belongs to; values as in
    /// jalneLio.Service.Contracts.Data.MarketingCampaign.ActionConditionSection.
    /// </summary>
    public enum ActionConditionSection
    {
        Order,
        Periodic,
        Overdraft,
        WelcomeBonus
    }
}
