/*
 * Declares storage access for SMS-sent callbacks: subscription and transaction callbacks are
 * fetched and locked in batches under a work-part id with a timeout, then removed by work part or
 * deleted by entity ids.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Callbacks;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISmsSentEventCallbackRepository : IRepository<SmsSentEventCallback>
    {
        IList<SmsSentSubscriptionCallback> GetAndLockSubscriptionCallback(ISession session, Guid workPartId, int batchSize, int workTimeout);
        IList<SmsSentTransactionCallback> GetAndLockTransactionCallback(ISession session, Guid workPartId, int batchSize, int workTimeout);
        void RemoveWorkPart(ISession session, Guid workPartId);
        void RemoveBatch(ISession session, IEnumerable<Guid> entityIds);
        void RemoveBatch(ISession session, ICollection<Guid> entityIds);
    }
}
