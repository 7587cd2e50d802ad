/*
 * Declares export-scoped records of linked entity ids, with confirmation, removal of unconfirmed
 * rows, full deletion and id listing by type name, all keyed by export Guid.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.CompanyExport;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyExportLinkedEntityRepository : IRepository<CompanyExportLinkedEntity>
    {
        void Confirm(ISession session, Guid exportId);

        /// <summary>
        /// Only the Confirm counterpart above separates the rows this call removes from the rows it
        /// keeps.
        /// </summary>
        void DeleteUnconfirmed(ISession session, Guid exportId);

        void Delete(ISession session, Guid exportId);

        IList<Guid> GetEntityIds(ISession session, Guid exportId, string typeName);
    }
}
