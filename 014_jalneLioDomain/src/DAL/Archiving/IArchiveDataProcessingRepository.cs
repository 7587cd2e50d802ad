/*
 * Generic base for per-company archive jobs; T must be a class that has a revision and a company
 * id and supports migration to a network.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL.Archiving
{
    public interface IArchiveDataProcessingRepository<T> : ICompanyLinkedEntityRepository<T>
        where T : class, IRevisionEntity, ICompanyIdLinkedEntity, IMigratableToNetwork
    {
        T GetSingleByCompany(ISession session, short companyId);
        /// <summary>
        /// The bool-and-out form of GetSingleByCompany.
        /// </summary>
        bool TryGetSingleByCompany(ISession session, short companyId, out T entity);
        void RemoveByCompanyId(ISession session, short companyId);
    }
}
