/*
 * Declares storage for deleted-entity records used by company export, listed per company id,
 * optionally narrowed by type name, and removed in bulk per company.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.CompanyExport;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyExportDeletedEntityRepository : IRepository<CompanyExportDeletedEntity>
    {
        IList<CompanyExportDeletedEntity> GetByCompany(ISession session, short companyId);
        IList<CompanyExportDeletedEntity> GetByCompany(ISession session, short companyId, string typeName);
        /// <summary>
        /// The bulk removal takes the Company entity and returns an int count.
        /// </summary>
        int RemoveAllByCompany(ISession session, Company company);
    }
}
