/*
 * Hands out push-sent callbacks in batches claimed under a work-part id, with a batch size and a
 * work timeout, then lets the caller count and remove that work part.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Callbacks;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IPushSentEventCallbackRepository : IRepository<PushSentEventCallback>
    {
        IList<PushSentSubscriptionCallback> GetAndLockNotificationServiceSubscriptionCallback(ISession session, Guid workPartId, int batchSize, int workTimeout); 
        IList<PushSentSubscriptionCallback> GetAndLockSubscriptionCallback(ISession session, Guid workPartId, int batchSize, int workTimeout);
        /// <summary>
        /// Takes the same work-part id given to the GetAndLock methods.
        /// </summary>
        int CountWorkPart(ISession session, Guid workPartId);
        void RemoveWorkPart(ISession session, Guid workPartId);
    }
}
