/*
 * Declares a generic revision repository for entities linked to a company by id, with single or
 * list lookups, counts, id-plus-company lookups, existence checks and batched migration to a
 * network.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// T must be a revision entity, company-id linked and migratable to a network, and it inherits
    /// the revision repository contract.
    /// </summary>
    public interface ICompanyLinkedEntityRepository<T> : IRevisionRepository<T> where T : class, IRevisionEntity, ICompanyIdLinkedEntity, IMigratableToNetwork
    {
        /// <summary>
        /// Try variant of GetSingleByCompany: the bool result reports success and the entity comes
        /// through the out parameter.
        /// </summary>
        bool TryGetSingleByCompany(ISession session, short companyId, out T entity);

        T GetSingleByCompany(ISession session, short companyId);

        IList<T> GetByCompany(ISession session, short companyId);

        /// <summary>
        /// Overloads accept either a raw company id or an ICompany, for both listing and id lookup.
        /// </summary>
        IList<T> GetByCompany(ISession session, ICompany company);

        int GetCount(ISession session, short companyId);

        T GetByIdAndCompany(ISession session, System.Guid id, short companyId);

        T GetByIdAndCompany(ISession session, System.Guid id, ICompany company);

        int MigrateToNetwork(ISession session, Organization organization, Network network, int? batchSize = null);
        bool ExistsByCompany(ISession session, short companyId);
    }
}
