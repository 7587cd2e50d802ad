/*
 * Declares company import access: lookup by export Guid, active imports for a set of company ids,
 * and all imports for one company.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.CompanyExport;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyImportRepository : IRepository<CompanyImport>
    {
        CompanyImport TryGetByExportId(ISession session, Guid exportId);
        IList<CompanyImport> GetActive(ISession session, ISet<short> companyIds);
        IList<CompanyImport> GetAll(ISession session, short companyId);
    }
}
