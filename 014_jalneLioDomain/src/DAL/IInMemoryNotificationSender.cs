/*
 * Interface for a sender of guest-changed subscription notifications. Requests enter through
 * AddToUncommittedChangesQueue, keyed by a group key and a subscription id. Four hooks then
 * receive the TransactionContext after a main or internal commit or rollback. Two counts and
 * GetQueuesState report the sizes and state of the queues.
 */
using System;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Domain.BO.Push;
using jalneLio.Domain.Data.Guests.NotificationSubscriptions;

namespace jalneLio.Domain.DAL
{
    public interface IInMemoryNotificationSender
    {
        int WaitingNotificationsQueueSizeInMemory { get; }

        int WaitingNotificationsTasksCount { get; }

        bool AddToUncommittedChangesQueue(
            string groupKey, Guid subscriptionId, GuestChangedSubscriptionNotificationRequest request);

        void AfterMainCommit(TransactionContext transactionContext);

        void AfterMainRollback(TransactionContext transactionContext);

        void AfterInternalCommit(TransactionContext transactionContext);
        
        void AfterInternalRollback(TransactionContext transactionContext);

        GuestChangedSubscriptionSenderState GetQueuesState();
    }
}
