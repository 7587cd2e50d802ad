/*
 * Declares License lookups keyed by a short company id and an int module id, plus queries by
 * revision. The Exists methods return a bool for one company or several and for one module or
 * several. GetCompanyIdsWithAnyModules returns company ids drawn from the given set, and
 * DeleteByCompanyIds returns an int.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Licensing;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ILicenseRepository : IRepository<License>
    {
        ICollection<License> GetByMaxKnownRevision(ISession session, long revision);

        ICollection<License> GetByCompany(ISession session, short companyId);
        
        ICollection<License> GetByCompanyIds(ISession session, ICollection<short> companyIds);

        License TryGetByCompanyIdAndModule(ISession session, short companyId, int module);

        bool ExistsByCompanyIdAndModules(ISession session, short companyId, ICollection<int> moduleIds);

        bool ExistsByCompanyIdAndModule(ISession session, short companyId, int moduleId);
        
        bool ExistsByCompanyIdsAndModules(ISession session, ICollection<short> companyId, ICollection<int> moduleIds);

        IList<short> GetCompanyIdsWithAnyModules(ISession session, ICollection<short> companyIds, ICollection<int> moduleIds);

        long GetMaxExternalRevision(ISession session);
        
        int DeleteByCompanyIds(ISession session, IReadOnlyCollection<short> companyIds);
    }
}
