namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary>
    /// Entity an uploaded nomenclature image belongs to.
    /// </summary>
    public enum NomenclatureImageType
    {
        Product,
        ProductLevel,
        ProductsGroup
    }
}
