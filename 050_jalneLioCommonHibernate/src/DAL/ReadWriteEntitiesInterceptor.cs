/*
 * An NHibernate interceptor that passes entity save, update, delete, flush and
 * transaction-completion events to an array of session notification listeners. It also stamps
 * revision data into entities derived from BaseRevisionEntity. Saves and dirty flushes write the
 * revision from RevisionGenerator into the state NHibernate is about to persist and report it to
 * the listeners. Collection changes stamp the owning entity directly, and the revision is reset
 * after each transaction completes. HibernateSessionManager makes a copy for each session, and
 * SetSession records the session that listeners are given.
 */
using System;
using System.Collections;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;

using NHibernate;
using NHibernate.Collection;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
    public sealed class ReadWriteEntitiesInterceptor : BaseEntitiesInterceptor
    {
        public readonly ISessionNotificationListener[] Listeners = new ISessionNotificationListener[0];

        public ReadWriteEntitiesInterceptor()
        {
        }

        /// <summary>
        /// Listeners come first and DAL-generated ones after. Every element must be an
        /// ISessionNotificationListener or ToArray throws InvalidCastException. A null sequence
        /// adds nothing.
        /// </summary>
        public ReadWriteEntitiesInterceptor(IEnumerable listeners, IEnumerable dalGeneratedListeners, HibernateSessionManager sessionManager)
        {
            if (listeners != null)
            {
                Listeners = listeners.Cast<ISessionNotificationListener>().ToArray();
            }

            if (dalGeneratedListeners != null)
            {
                Listeners = Listeners
                    .Concat(dalGeneratedListeners.Cast<ISessionNotificationListener>())
                    .ToArray();
            }

            SessionManager = sessionManager;
        }

        public static readonly int LastModifiedHash;

        private HibernateSessionManager SessionManager { get; set; }

        /// <summary>
        /// The session this copy was opened for, which is the one being flushed; a session opened
        /// by CallInNewTransaction is not the current session of the manager.
        /// </summary>
        private ISession session;

        public override void SetSession(ISession session)
        {
            this.session = session;
        }
            
        /// <summary>
        /// Per thread: once set to true it stays true for every later flush on that thread until it
        /// is set back to false.
        /// </summary>
        [ThreadStatic]
        private static bool lastModifiedChangeDisabled;
        public static void SetLastModifiedChangeDisabled(bool value)
        {
            lastModifiedChangeDisabled = value;
        }

        /// <summary>
        /// Returns true when it changed the state array, which tells NHibernate that the values it
        /// persists were modified; other entity types are left alone and yield false.
        /// </summary>
        private bool SetRevisionAndLastModifiedIfNeeded(object entity, object[] currentState, string[] propertyNames)
        {
            var baseRevisionEntity = entity as BaseRevisionEntity;

            if (baseRevisionEntity == null)
            {
                return false;
            }

            var revision = RevisionGenerator.GetOrInitNewRevision();
            // Written into the state array rather than the entity, because NHibernate persists
            // from that array.
            SetValue(currentState, propertyNames, "Revision", revision);

            foreach (var listener in Listeners)
            {
                listener.OnRevisionSet(entity, revision);
            }

            if (!lastModifiedChangeDisabled)
            {
                SetValue(currentState, propertyNames, "LastModifiedHash", LastModifiedHash);
            }

            return true;
        }

        public override bool OnFlushDirty(
            object entity,
            object id,
            object[] currentState,
            object[] previousState,
            string[] propertyNames,
            IType[] types)
        {
            Guid entityId;
            // Listeners are told only about entities with Guid ids; the revision stamping below
            // runs for any id type.
            if (TryCastToGuid(id, out entityId))
            {
                foreach (var listener in Listeners)
                {
                    // Listeners get the session being flushed.
                    listener.OnSaveOrUpdate(session, entity, entityId, currentState, previousState, propertyNames, types);
                }
            }

            return SetRevisionAndLastModifiedIfNeeded(entity, currentState, propertyNames);
        }

        public override bool OnSave(
            object entity,
            object id,
            object[] state,
            string[] propertyNames,
            IType[] types)
        {
            Guid entityId;
            if (TryCastToGuid(id, out entityId))  
            {
                foreach (var listener in Listeners)
                {
                    listener.OnSaveOrUpdate(session, entity, entityId, state, null, propertyNames, types);
                }
            }

            var baseEntity = entity as BaseEntity;
            // The entity's own OnSave runs after the listeners and before its revision is stamped.
            baseEntity?.OnSave();

            return SetRevisionAndLastModifiedIfNeeded(entity, state, propertyNames);
        }

        /// <summary>
        /// Deletes are only reported to listeners; no revision is written.
        /// </summary>
        public override void OnDelete(
            object entity,
            object id,
            object[] state,
            string[] propertyNames,
            IType[] types)
        {
            Guid entityId;
            if (TryCastToGuid(id, out entityId))  
            {
                foreach (var listener in Listeners)
                {
                    listener.OnDelete(session, entity, entityId);
                }
            }
        }

        private static void SetValue(object[] state, string[] propertyNames, string propertyToSet, object value)
        {
            // With property names {"Name", "Revision"}, "Revision" has index 1 and state[1] is
            // replaced; a property the entity does not map gives -1 and nothing changes.
            int index = Array.IndexOf(propertyNames, propertyToSet, 0);
            if (index >= 0)
                state[index] = value;
        }

        public override void PostFlush(ICollection entities)
        {
            base.PostFlush(entities);

            // Copied once, so all listeners receive the same array.
            var typedEntities = entities.Cast<object>().ToArray();
            foreach (var listener in Listeners)
            {
                listener.OnPostFlush(typedEntities);
            }
        }

        public override void AfterTransactionCompletion(ITransaction tx)
        {
            // NHibernate calls this after a commit and after a rollback, so the revision is reset
            // before the listeners run in both cases.
            RevisionGenerator.ResetRevision();

            foreach (var listener in Listeners)
                listener.AfterTransactionCompletion(tx);
        }

        public override void OnCollectionRecreate(object collection, object key)
        {
            SetOwnerRevision(collection);
        }

        public override void OnCollectionRemove(object collection, object key)
        {
            SetOwnerRevision(collection);
        }

        public override void OnCollectionUpdate(object collection, object key)
        {
            SetOwnerRevision(collection);
        }

        /// <summary>
        /// Collection events carry no owner state array, so the owner's Revision is set on the
        /// object itself.
        /// </summary>
        private static void SetOwnerRevision(object collection)
        {
            var persistentCollection = (IPersistentCollection)collection;
            var baseRevisionEntity = persistentCollection.Owner as BaseRevisionEntity;
            if (baseRevisionEntity != null)
            {
                baseRevisionEntity.Revision = RevisionGenerator.GetOrInitNewRevision();
            }
        }

        private static bool TryCastToGuid(object obj, out Guid id)
        {
            if (obj is Guid)
            {
                id = (Guid)obj;
                return true;
            }

            // Non-Guid ids, such as numeric ones, yield false, and the caller then skips its
            // listeners.
            id = Guid.Empty;
            return false;
        }
    }
}
