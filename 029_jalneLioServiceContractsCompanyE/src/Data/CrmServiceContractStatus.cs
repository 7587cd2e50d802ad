namespace jalneLio.Service.Contracts.CompanyExport.Data
{
    /// <summary>
    /// State of a CRM service contract, as exported; values as in
    /// jalneLio.Domain.BO.ApplicationMarket.CrmServiceContractStatus.
    /// </summary>
    public enum CrmServiceContractStatus
    {
        Unknown = 0,
        InProgress = 1,
        ShallStop = 2,
        Pending = 3,
        ShallStart = 4
    }
}
