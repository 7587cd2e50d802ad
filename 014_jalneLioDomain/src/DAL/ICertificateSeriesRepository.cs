/*
 * Declares repository access for certificate series: lookup by name within a company, listing per
 * company, and an int-returning migration from an organization to a network.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Certificate;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICertificateSeriesRepository : IRepository<CertificateSeries>
    {
        /// <summary>
        /// Name and company together select the series, and the Try prefix marks it as a lookup
        /// that may find nothing.
        /// </summary>
        CertificateSeries TryGetByName(ISession session, string name, Company company);

        IList<CertificateSeries> GetByCompany(
            ISession session,
            Company company);

        int MigrateToNetwork(ISession session, Organization organization, Network network);
    }
}
