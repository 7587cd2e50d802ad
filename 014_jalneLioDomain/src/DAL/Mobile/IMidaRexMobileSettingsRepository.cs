/*
 * Declares a lookup of mobile settings by organization or network.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Mobile;

using NHibernate;

namespace jalneLio.Domain.DAL.Mobile
{
    public interface IMidaRexMobileSettingsRepository : IRepository<MidaRexMobileSettings>
    {
        MidaRexMobileSettings TryGetByOrganizationOrNetwork(ISession session, OrganizationOrNetwork organizationOrNetwork);
    }
}
