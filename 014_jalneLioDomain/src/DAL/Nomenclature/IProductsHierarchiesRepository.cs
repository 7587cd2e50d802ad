using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Nomenclature;

namespace jalneLio.Domain.DAL.Nomenclature
{
    /// <summary>
    /// Stored product hierarchies of the organizations.
    /// </summary>
    public interface IProductsHierarchiesRepository : IRepository<ProductsHierarchy>
    {
    }
}
