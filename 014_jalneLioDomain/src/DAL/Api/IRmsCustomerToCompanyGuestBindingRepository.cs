/*
 * Declares the repository of bindings between RMS customer ids and company guests. Bindings are
 * found per company or per login entry. It can merge the bindings of two private logins, and can
 * move bindings from an organization company to a network company.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.RmsExchange;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IRmsCustomerToCompanyGuestBindingRepository : IRepository<RmsCustomerToCompanyGuestBinding>
    {
        RmsCustomerToCompanyGuestBinding TryGetByRmsId(ISession session, Guid rmsId, Company company);
        IList<RmsCustomerToCompanyGuestBinding> GetByRmsIds(ISession session, ICollection<Guid> rmsIds, Company company);

        IList<RmsCustomerToCompanyGuestBinding> GetByLoginEntryAndRmsId(ISession session, Guid loginEntryId, Guid rmsId);
    
        /// <summary>
        /// Takes the login whose bindings are to be removed and the login that receives them, in
        /// that order.
        /// </summary>
        void MergeRmsCustomerToCompanyGuestBindings(ISession session, JalneLioPrivateLoginInfo toDelete, JalneLioPrivateLoginInfo mergeTarget);
        /// <summary>
        /// Returns an int and accepts an optional batch size, which defaults to null.
        /// </summary>
        int MigrateToCompany(ISession session, short organizationCompanyId, short networkCompanyId, int? batchSize = null);
        /// <summary>
        /// Takes only the organization company id and the same optional batch size as
        /// MigrateToCompany.
        /// </summary>
        int MigrateToCompanyDeleteRemainingBindings(ISession session, short organizationCompanyId, int? batchSize = null);
    }
}
