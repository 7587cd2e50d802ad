/*
 * Gathers, per thread, the IDs of saved, updated and deleted entities, grouped by runtime type,
 * from session notifications. After a commit it reports them to listeners by type, by ID and for
 * deletions by ID, then clears both holders; a rollback just clears them. A deletion also
 * registers its type with no IDs in the changed map, so type listeners hear about deleted types
 * while ID listeners get only saved IDs. An abstract listened type matches every assignable
 * changed type, while a concrete one matches only that exact type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using Brarovo.Framework.Common;
using Type = System.Type;

namespace jalneLio.Common.Hibernate.Notify
{
    public class EntityCommittedWatcher : EmptySessionNotificationListener, ITransactionNotificationListener
    {
        private readonly IEntityOfTypeCommitedListener[] changeByTypeListeners;
        private readonly IEntityByIdCommittedListener[] changeByIdsListeners;
        private readonly IEntityByIdDeletionListener[] deletionByIdsListeners;

        /// <summary>
        /// ThreadLocal keeps concurrent transactions on different threads apart, so a transaction's
        /// notifications and its commit must happen on the same thread.
        /// </summary>
        private readonly ThreadLocal<Dictionary<Type, ISet<Guid>>> changedEntitiesHolder = new ThreadLocal<Dictionary<Type, ISet<Guid>>>(() => new Dictionary<Type, ISet<Guid>>());

        private readonly ThreadLocal<Dictionary<Type, ISet<Guid>>> deletedEntitiesHolder = new ThreadLocal<Dictionary<Type, ISet<Guid>>>(() => new Dictionary<Type, ISet<Guid>>());

        public EntityCommittedWatcher(IEntityOfTypeCommitedListener[] changeByTypeListeners, IEntityByIdCommittedListener[] changeByIdsListeners, IEntityByIdDeletionListener[] deletionByIdsListeners)
        {
            this.changeByTypeListeners = changeByTypeListeners;
            this.changeByIdsListeners = changeByIdsListeners;
            // The deletion listeners are filtered once here, so later changes to
            // IsDeletionListenerEnabled are not seen.
            this.deletionByIdsListeners = deletionByIdsListeners.Where(x => x.IsDeletionListenerEnabled).ToArray();
        }

        public override void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, NHibernate.Type.IType[] types)
        {
            base.OnSaveOrUpdate(session, entity, id, currentState, previousState, propertyNames, types);
            // The HashSet collapses repeated saves of the same id within one transaction.
            changedEntitiesHolder
                .Value
                .GetOrAdd(entity.GetType(), _ => new HashSet<Guid>())
                .Add(id);
        }

        public override void OnDelete(ISession session, object entity, Guid id)
        {
            base.OnDelete(session, entity, id);
            // This adds only the type key, with an empty set, so type listeners see deleted types.
            changedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>());
            deletedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>()).Add(id);
        }

        public void AfterCommit(ISession session, string transactionName)
        {
            // If neither holder was ever touched on this thread, there is nothing to report, and
            // no dictionaries are allocated.
            if (!changedEntitiesHolder.IsValueCreated && !deletedEntitiesHolder.IsValueCreated) return;

            var changedEntities = changedEntitiesHolder.Value;
            var deletedEntities = deletedEntitiesHolder.Value;

            if (changedEntities.Any())
            {
                foreach (var listener in this.changeByTypeListeners)
                {
                    // The keys include types that only had deletions.
                    var changedTypes = changedEntities.Keys;
                    NotifyListenerIfNeeded(listener, changedTypes);
                }

                foreach (var listener in changeByIdsListeners)
                {
                    NotifyListenerIfNeeded(listener, changedEntities);
                }
            }
            if (deletedEntities.Any())
            {
                foreach (var listener in deletionByIdsListeners)
                {
                    NotifyListenerIfNeeded(listener, deletedEntities);
                }
            }

            // Clearing comes after all notifications; if a listener throws, this is skipped and
            // the entries carry into the next commit on this thread.
            changedEntitiesHolder.Value.Clear();
            deletedEntitiesHolder.Value.Clear();
        }

        public void AfterRollback(ISession session, string transactionName)
        {
            changedEntitiesHolder.Value.Clear();
            deletedEntitiesHolder.Value.Clear();
        }

        /// <summary>
        /// For an abstract Base with changes {Order: {a}, Invoice: {b}}, both derived, it reports
        /// {a, b}. A concrete Order reports {a}, and subclasses of Order are not matched.
        /// </summary>
        private static void NotifyListenerIfNeeded(IEntityByIdCommittedListener listener, IReadOnlyDictionary<Type, ISet<Guid>> changedEntities)
        {
            var entityIds = new HashSet<Guid>();
            if (listener.TypeToListen.IsAbstract)
            {
                entityIds.AddRange(
                    changedEntities
                        .Where(kvp => listener.TypeToListen.IsAssignableFrom(kvp.Key))
                        .SelectMany(kvp => kvp.Value));
            }
            else
            {
                if (changedEntities.TryGetValue(listener.TypeToListen, out var changedEntitiesSet)) entityIds.AddRange(changedEntitiesSet);
            }
            // Types that only had deletions give empty sets, so they trigger no call here.
            if (entityIds.Count > 0) listener.AfterCommit(entityIds);
        }

        /// <summary>
        /// An abstract listened type reports the actual changed subtypes, while a concrete one
        /// reports itself.
        /// </summary>
        private static void NotifyListenerIfNeeded(IEntityOfTypeCommitedListener listener, Dictionary<Type, ISet<Guid>>.KeyCollection changedTypes)
        {
            var typesToReport = new HashSet<Type>();

            foreach (var listenerType in listener.TypesToListen)
            {
                if (listenerType.IsAbstract)
                {
                    typesToReport.AddRange(changedTypes.Where(changedType => listenerType.IsAssignableFrom(changedType)));
                }
                else if (changedTypes.Contains(listenerType))
                {
                    typesToReport.Add(listenerType);
                }
            }
            if (typesToReport.Count > 0)
            {
                listener.AfterCommit(typesToReport.ToArray());
            }
        }

        /// <summary>
        /// The result is keyed by the listened type, so an abstract entry merges the IDs of all its
        /// deleted subtypes.
        /// </summary>
        private static void NotifyListenerIfNeeded(IEntityByIdDeletionListener listener, IReadOnlyDictionary<Type, ISet<Guid>> deletedIdsByTypes)
        {
            var entityIds = new Dictionary<Type, ISet<Guid>>();
            foreach (var listenerType in listener.TypesToListen)
            {
                if (listenerType.IsAbstract)
                {
                    var inheritedEntityIds = deletedIdsByTypes
                        .Where(deletedIdsByType => listenerType.IsAssignableFrom(deletedIdsByType.Key))
                        .SelectMany(kvp => kvp.Value)
                        .ToArray();
                    if (inheritedEntityIds.Any())
                    {
                        entityIds.GetOrAdd(listenerType, () => new HashSet<Guid>()).AddRange(inheritedEntityIds);
                    }
                }
                else if (deletedIdsByTypes.ContainsKey(listenerType) && deletedIdsByTypes[listenerType].Any())
                {
                    entityIds.GetOrAdd(listenerType, () => new HashSet<Guid>()).AddRange(deletedIdsByTypes[listenerType]);
                }
            }
            if (entityIds.Any())
            {
                // The listener is called at most once per commit, with every matched type at once.
                listener.AfterCommit(entityIds);
            }
        }
    }
}
