namespace jalneLio.Service.Contracts.CompanyExport.Data
{
    /// <summary>
    /// Section of a marketing campaign an action-condition binding belongs to, as exported;
    /// values as in jalneLio.Domain.BO.MarketingCampaign.ActionConditionBindingSection.
    /// </summary>
    public enum ActionConditionBindingSection
    {
        Order = 0,
        Periodic = 1,
        Overdraft = 2,
        WelcomeBonus = 3
    }
}
