/*
 * Declares the repository of per-company notification blocks. It keeps separate flags for each SMS
 * category and for push messages, and can list blocked companies or clear all blocks of a company.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IBlockedNotificationRepository : IRepository<BlockedNotification>
    {
        BlockedNotification TryGetByCompanyId(ISession session, short companyId);
        /// <summary>
        /// Each SMS category and push flag is passed separately for one short company id; reason is
        /// optional and defaults to null.
        /// </summary>
        void SetBlockOrganizationsNotifications(ISession session, short companyId, bool blockSmsAll, bool blockSmsApi, bool blockSmsDelivery, bool blockSmsOther, bool blockSmsSubscription, bool blockSmsTransaction, bool blockPushAll, string reason = null);
        void RemoveAllByCompany(ISession session, ICompany company);
        IList<BlockedNotification> GetAllBlocked(ISession session);

        /// <summary>
        /// Returns only the short company ids, not the BlockedNotification records returned by
        /// GetAllBlocked.
        /// </summary>
        IList<short> GetAllBlockedCompanyIds(ISession session);
    }
}
