namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary>
    /// Warning attached to a nomenclature item. No caller names a member, so none is declared.
    /// </summary>
    public enum NomenclatureWarningType
    {
    }
}
