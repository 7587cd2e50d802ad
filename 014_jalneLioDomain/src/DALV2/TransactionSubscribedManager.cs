using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Менеджер консистентности кэша на основе подписки на события ISessionEventListener с учетом <see cref="Guid"/> ключа.
    /// <br/>
    /// Принцип работы:
    /// <br/>
    /// 1. Подписка на события изменения/удаления элементов
    /// <br/>
    /// 2. Сбор информации об измененных элементах в течении транзакции
    /// <br/>
    /// 3. После коммита транзакции очистка индекса со списком "грязных" элементов
    /// </summary>
    public class TransactionSubscribedManager<TBase, TCached> : BaseTransactionSubscribedManager<TBase, TCached, Guid>
        where TBase : class, IEntity
        where TCached : CachedEntity<TBase>
        {
            /// <summary>Создает новый экземпляр <see cref="TransactionSubscribedManager{TBase,TCached}"/> по умолчанию.
            /// </summary>
            public TransactionSubscribedManager(bool verificationEnabled) : base(verificationEnabled) { }

            /// <summary>Возвращает список ключей, значения которых нужно обновить в кэше
            /// </summary>
            protected override ICollection<Guid> ChangedEntitiesIdsProvider()
            {
                // Drains the pending key set into a plain list so the caller works on a snapshot
                // that no later writer can touch.
                var guids = new List<Guid>();

                var newBag = new ConcurrentBag<Guid>();
                // The live bag is swapped for a fresh one first, so keys added from now on go to
                // the new bag and are picked up on the next call instead of being lost or taken
                // twice.
                var prevBag = Interlocked.Exchange(ref EntitiesToUpdate, newBag);
                // ConcurrentBag has no atomic "take all", so items are taken one by one until the
                // bag reports empty.
                while (prevBag.TryTake(out var id))
                {
                    guids.Add(id);
                }

                //проверяем ещё одну точку входа в параллельность
                while (prevBag.TryTake(out var id))
                {
                    guids.Add(id);
                }

                // May be empty when nothing changed; duplicates are kept when the same id was
                // changed more than once.
                return guids;
            }

            /// <inheritdoc />
            public override void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
            {
                // Events fire for every entity type in the session; only entities of this
                // manager's base type are tracked.
                if (!(entity is TBase))
                {
                    return;
                }

                var transactionName = HibernateSessionManager.GetTransactionName();
                // Changes outside a named transaction are not recorded here, because the only
                // flush point is AfterCommit keyed by that name.
                if (string.IsNullOrEmpty(transactionName))
                {
                    return;
                }

                // The bag is created with the first id of a transaction and reused for later ids;
                // the same id may appear several times.
                ChangesByTransaction.AddOrUpdate(
                    transactionName,
                    _ => new ConcurrentBag<Guid> { id },
                    (_, bag) =>
                    {
                        bag.Add(id);
                        return bag;
                    }
                );
            }

            /// <inheritdoc />
            public override void OnDelete(ISession session, object entity, Guid id)
            {
                if (!(entity is TBase))
                {
                    return;
                }

                var transactionName = HibernateSessionManager.GetTransactionName();
                if (string.IsNullOrEmpty(transactionName))
                {
                    return;
                }

                // Deletes are queued like updates, so the refresh after commit sees the missing
                // row and drops it from the cache.
                ChangesByTransaction.AddOrUpdate(
                    transactionName,
                    _ => new ConcurrentBag<Guid> { id },
                    (_, bag) =>
                    {
                        bag.Add(id);
                        return bag;
                    }
                );
            }

            /// <summary>Принудительное обновление значения
            /// </summary>
            public override void RefreshValue(Guid key)
            {
                // Goes straight to the pending set without waiting for a commit, so the next
                // refresh reloads this key.
                EntitiesToUpdate.Add(key);
            }

            /// <inheritdoc />
            protected override void AfterCommit(ISession session, string transactionName)
            {
                // The transaction's entry is always removed, even when empty, so the
                // per-transaction map does not grow with finished transactions.
                if (!ChangesByTransaction.TryRemove(transactionName, out var changesByTransaction) ||
                    changesByTransaction.IsEmpty)
                {
                    return;
                }

                // Ids move to the shared pending set only after commit, so the cache never reloads
                // rows that other sessions cannot see yet.
                try
                {
                    while(changesByTransaction.TryTake(out var id))
                    {
                        EntitiesToUpdate.Add(id);
                    }
                }
                finally
                {
                    // Здесь мы наверняка уверены, что данные стали доступными для остального мира
                    ResetCacheId();
                }
            }
        }
}
