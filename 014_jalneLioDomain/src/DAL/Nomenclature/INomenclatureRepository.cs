using jalneLio.Common.Domain.DAL;

namespace jalneLio.Domain.DAL.Nomenclature
{
    /// <summary>
    /// Stored nomenclatures (product lists) of the organizations.
    /// </summary>
    public interface INomenclatureRepository : IRepository<jalneLio.Domain.BO.Nomenclature.Nomenclature>
    {
    }
}
