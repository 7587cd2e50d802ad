/*
 * Declares direct company access by short company id, including listing, lookup, creation, update
 * and delete, each taking a caller-supplied NHibernate session.
 */
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyRepository
    {
        IList<Company> GetAll(ISession session);

        Company TryGet(ISession session, short companyId);
        Company GetById(ISession session, short companyId);

        IList<Company> GetByIds(ISession session, ICollection<short> companyId);


        /// <summary>
        /// The organization or network Guid is optional in this overload, and no company id is
        /// passed in.
        /// </summary>
        Company CreateNew(ISession session, Guid? organizationOrNetworkId = null);
        /// <summary>
        /// Here the caller supplies both the company id and a required organization or network
        /// Guid.
        /// </summary>
        Company CreateNew(ISession session, short companyId, Guid organizationOrNetworkId);

        void Update(ISession session, Company company);

        void Delete(ISession argSession, Company companyToDelete);
    }
}
