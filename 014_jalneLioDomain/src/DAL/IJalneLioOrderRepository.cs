/*
 * Provides order data access built on the revision repository. It covers updates, recent orders
 * per organization, existence checks by company or before a date, and transaction info for
 * recalculation and counters.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Guest;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL.Counter;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IJalneLioOrderRepository : IRevisionRepository<JalneLioOrder>
    {
        JalneLioOrder UpdateOrder(ISession session, JalneLioOrder source, JalneLioOrder destination);
        ICollection<JalneLioOrder> GetLastOrdersByOrganization(ISession session, Organization organization, int number);
        bool ExistsByCompany(ISession session, short companyId);
        bool ExistsByCompanyBeforeDate(ISession session, short companyId, DateTimeOffset before);

        /// <summary>
        /// Also takes a collection of guest ids, excludedDeliveryGuests, alongside the
        /// recalculation info.
        /// </summary>
        IList<RecalculationTransactionInfo> GetRecalculationInfoByDates(ISession session, RecalculationInfo recalculationInfo,
            ICollection<Guid> excludedDeliveryGuests);

        /// <summary>
        /// Returns true if order exists and is closed small for count task queue loading
        /// </summary>
        bool ExistsAndClosed(ISession session, Guid orderId);

        IList<JalneLioOrder> GetByCompany(ISession session, short companyId);
        
        /// <summary>
        /// The input wraps the specific login in CompanyLinked, so its company travels with it.
        /// </summary>
        IList<AffectCountersTransactionInfo> GetCloseTransactionsBySpecificLogin(
            ISession session, CompanyLinked<ISpecificLoginInfoLinkedEntity> specificLoginInfo);
    }
}
