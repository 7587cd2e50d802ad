/*
 * Pairs a database session with a company and copies the company's OrganizationOrNetworkId once at
 * construction; a null company throws there.
 */
using System;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain
{
    public sealed class CompanyCallContext : IOrganizationOrNetworkIdContext
    {
        public ISession Session { get; }
        public Guid OrganizationOrNetworkId { get; }

        public ICompany Company { get; }

        public CompanyCallContext(ISession session, Company company)
        {
            Session = session;
            Company = company;
            OrganizationOrNetworkId = company.OrganizationOrNetworkId;
        }
    }
}
