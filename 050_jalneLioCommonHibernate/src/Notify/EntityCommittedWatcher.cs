/*
 * Collects, per thread, the types and ids of entities saved, updated or deleted through session
 * notifications, and after a commit tells registered listeners which of them changed.
 * OnSaveOrUpdate records the id under the entity's runtime type, while OnDelete records only the
 * type. AfterCommit passes changed types to type listeners and changed ids to id listeners, then
 * clears the record; AfterRollback only clears it. Because the record is thread-local, the commit
 * must be reported on the thread that made the changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Notify
{
    internal class EntityCommittedWatcher : EmptySessionNotificationListener, ITransactionNotificationListener
    {
        private readonly IEntityOfTypeCommitedListener[] typeListeners;
        private readonly IEntityByIdCommittedListener[] idListeners;

        /// <summary>
        /// One dictionary per thread, created on first use; the keys are runtime types straight
        /// from GetType, not unwrapped.
        /// </summary>
        private readonly ThreadLocal<Dictionary<Type, ISet<Guid>>> changedEntitiesHolder =
            new ThreadLocal<Dictionary<Type, ISet<Guid>>>(() => new Dictionary<Type, ISet<Guid>>());

        public EntityCommittedWatcher(
            IEntityOfTypeCommitedListener[] typeListeners,
            IEntityByIdCommittedListener[] idListeners)
        {
            this.typeListeners = typeListeners;
            this.idListeners = idListeners;
        }

        public override void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState,
            string[] propertyNames, NHibernate.Type.IType[] types)
        {
            base.OnSaveOrUpdate(session, entity, id, currentState, previousState, propertyNames, types);

            changedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>()).Add(id);
        }

        public override void OnDelete(ISession session, object entity, Guid id)
        {
            base.OnDelete(session, entity, id);
            // The type is registered with an empty id set, so type listeners hear of the delete
            // while id listeners get no ids from it.
            changedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>());
        }

        public void AfterCommit(ISession session, string transactionName)
        {
            // No value on this thread means nothing was recorded here, so the dictionary is not
            // created just to be emptied.
            if (!changedEntitiesHolder.IsValueCreated)
            {
                return;
            }

            var changedEntities = changedEntitiesHolder.Value;
            foreach (var typeListener in typeListeners)
            {
                var changes = changedEntities.Keys;
                NotifyListenerIfNeeded(typeListener, changes);
            }

            foreach (var idListener in idListeners)
            {
                NotifyListenerIfNeeded(idListener, changedEntities);
            }

            changedEntitiesHolder.Value.Clear();
        }

        public void AfterRollback(ISession session, string transactionName)
        {
            changedEntitiesHolder.Value.Clear();
        }

        #region Notification logic

        /// <summary>
        /// An abstract TypeToListen, which includes interfaces, collects the ids of every changed
        /// type assignable to it. A concrete one takes only its exact type, so subclasses do not
        /// match. E.g. listening to abstract Base with DerivedA {1} and DerivedB {2} changed gives
        /// {1, 2}. The listener is called only when at least one id results.
        /// </summary>
        private static void NotifyListenerIfNeeded(IEntityByIdCommittedListener listener,
            Dictionary<Type, ISet<Guid>> changedEntities)
        {
            var affectedEntities = new HashSet<Guid>();

            if (listener.TypeToListen.IsAbstract)
            {
                affectedEntities.AddRange(changedEntities
                    .Where(kvp => listener.TypeToListen.IsAssignableFrom(kvp.Key))
                    .SelectMany(kvp => kvp.Value));
            }
            else
            {
                ISet<Guid> changedIds;
                if (changedEntities.TryGetValue(listener.TypeToListen, out changedIds))
                {
                    affectedEntities.AddRange(changedIds);
                }
            }

            if (affectedEntities.Count > 0)
            {
                listener.AfterCommit(affectedEntities);
            }
        }

        /// <summary>
        /// Same matching for each listened type: an abstract one adds every assignable changed
        /// type, a concrete one only itself. The listener is called once with the combined distinct
        /// types, or not at all.
        /// </summary>
        private static void NotifyListenerIfNeeded(IEntityOfTypeCommitedListener listener,
            Dictionary<Type, ISet<Guid>>.KeyCollection changedTypes)
        {
            var notificationTypes = new HashSet<Type>();
            foreach (var listenerType in listener.TypesToListen)
            {
                if (listenerType.IsAbstract)
                {
                    notificationTypes.AddRange(changedTypes.Where(changedType => listenerType.IsAssignableFrom(changedType)));
                }
                else if (changedTypes.Contains(listenerType))
                {
                    notificationTypes.Add(listenerType);
                }
            }

            if (notificationTypes.Count > 0)
            {
                listener.AfterCommit(notificationTypes.ToArray());
            }
        }
        
        #endregion
    }
}
