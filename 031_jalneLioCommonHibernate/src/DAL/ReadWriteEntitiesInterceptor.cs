/*
 * Intercepts NHibernate session events to stamp revision data onto entities and to pass each save,
 * update, delete, flush and transaction completion on to a fixed list of notification listeners.
 * SetSession must be called before any callback that needs the session, or that callback throws
 * InvalidOperationException. OnSave and OnFlushDirty write into the state arrays NHibernate passes
 * in and return true when they do so. Collection callbacks instead write the owner's Revision
 * property directly. Revision state is reset after each transaction completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NHibernate;
using NHibernate.Collection;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using ISession = NHibernate.ISession;
using Type=NHibernate.Type.IType;

namespace jalneLio.Common.Hibernate.DAL
{
	public sealed class ReadWriteEntitiesInterceptor : BaseEntitiesInterceptor
	{
		/// <summary>
		/// Defaults to an empty array, so the listener loops run zero times when the constructor
		/// gets no listeners.
		/// </summary>
		public readonly ISessionNotificationListener[] Listeners = new ISessionNotificationListener[0];
		
		private ISessionManager SessionManager { get; set; }

		/// <summary>
		/// The session this copy was opened for, which is the one being flushed; a session opened
		/// by CallInNewTransaction is not the current session of the manager.
		/// </summary>
		private ISession session;

		public override void SetSession(ISession session)
		{
			this.session = session;
		}

		public static readonly int LastModifiedHash;

		/// <summary>
		/// Each thread has its own copy, false by default, so setting it on one thread leaves
		/// flushes on other threads unaffected.
		/// </summary>
		[ThreadStatic] private static bool lastModifiedChangeDisabled;

		public static void SetLastModifiedChangeDisabled(bool value)
		{
			lastModifiedChangeDisabled = value;
		}

		/// <summary>
		/// Entries from listeners come first, then those from dalGeneratedListeners; Cast throws
		/// InvalidCastException if an element is not an ISessionNotificationListener.
		/// </summary>
		public ReadWriteEntitiesInterceptor(IEnumerable listeners, IEnumerable dalGeneratedListeners, ISessionManager sessionManager)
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

		/// <summary>
		/// Returns true only for IChangeableRevision entities, following NHibernate's rule that an
		/// interceptor returns true when it changed the state array; other entities are left
		/// untouched and no listener hears of them.
		/// </summary>
		private bool SetRevisionAndLastModifiedIfNeeded(ISession session, object entity, object[] currentState, string[] propertyNames)
		{
			var changeableRevisionEntity = entity as IChangeableRevision;
			if (changeableRevisionEntity == null)
			{
				return false;
			}
			var revision = RevisionGenerator.GetOrInitRevision(session, changeableRevisionEntity);
			SetValue(currentState, propertyNames, "Revision", revision);

		    foreach (var listener in Listeners)
		    {
                listener.OnRevisionSet(changeableRevisionEntity, revision);
		    }

            // The revision is stamped and listeners are notified even when the flag is set; only
            // the LastModifiedHash property is skipped.
            if (!lastModifiedChangeDisabled)
			{
				SetValue(currentState, propertyNames, "LastModifiedHash", LastModifiedHash);
			}
			return true;
		}

		public override bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, Type[] types)
		{
			ISession session = this.session;
			// The session check comes before the id check, so a missing session throws even for
			// entities whose id is not a Guid.
			if (session == null)
			{
				throw GetNoSessionAvailableException(entity, id);
			}

			Guid entityId;
			// Listeners only hear about entities with Guid ids, but those with other ids still get
			// revision stamping below.
			if (TryCastToGuid(id, out entityId))
			{
				foreach (var listener in Listeners)
				{
					listener.OnSaveOrUpdate(session, entity, entityId, currentState, previousState, propertyNames, types);
				}
			}
			return SetRevisionAndLastModifiedIfNeeded(session, entity, currentState, propertyNames);
		}

        public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, Type[] types)
		{
			ISession session = this.session;
			if (session == null)
			{
				throw GetNoSessionAvailableException();
			}

            Guid entityId;
            if (TryCastToGuid(id, out entityId))
	        {
	            foreach (var listener in Listeners)
	            {
	                listener.OnSaveOrUpdate(session, entity, entityId, state, null, propertyNames, types);
	            }
	        }

		    var baseEntity = entity as BaseEntity;
		    if (baseEntity != null)
			{
				baseEntity.OnSave();
			}
			return SetRevisionAndLastModifiedIfNeeded(session, entity, state, propertyNames);
		}

        public override void OnDelete(object entity, object id, object[] state, string[] propertyNames, Type[] types)
		{        
            Guid entityId;
		    // Unlike save and update, non-Guid ids return before the session check, so they never
		    // throw here.
		    if (!TryCastToGuid(id, out entityId))
		    {
		        return;
		    }

	        ISession session = this.session;
			if (session == null)
			{
				throw GetNoSessionAvailableException();
			}
		    foreach (var listener in Listeners)
		    {
                listener.OnDelete(session, entity, entityId);
		    }
		}

		static void SetValue(object[] state, string[] propertyNames, string propertyToSet, object value)
		{
			// Uses the first matching name; when the property is absent IndexOf gives -1 and the
			// state stays unchanged, so an entity without a Revision property is simply not
			// written.
			var index = Array.IndexOf(propertyNames, propertyToSet, 0);
			if (index >= 0)
			{
				state[index] = value;
			}
		}

        public override void PostFlush(ICollection entities)
        {
            base.PostFlush(entities);

            // Copied once so that every listener receives the same array.
            var entitiesArray = entities.Cast<object>().ToArray();
            foreach (var listener in Listeners)
            {
                listener.OnPostFlush(entitiesArray);
            }
        }

        public override void AfterTransactionCompletion(ITransaction tx)
        {
            // The reset happens whatever the transaction outcome, and before any listener is
            // notified.
            RevisionGenerator.ResetRevision();

            foreach (var listener in Listeners)
            {
                listener.AfterTransactionCompletion(tx);
            }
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

		void SetOwnerRevision(object collection)
		{
			// A direct cast, so a collection that is not an IPersistentCollection throws
			// InvalidCastException; owners that are not IChangeableRevision return before the
			// session check.
			var owner = ((IPersistentCollection)collection).Owner as IChangeableRevision;
			if (owner == null)
			{
				return;
			}
			ISession session = this.session;
			if (session == null)
			{
				throw GetNoSessionAvailableException();
			}
			// Set on the owner object itself, because these callbacks get no state array to edit.
			owner.Revision = RevisionGenerator.GetOrInitRevision(session, owner);
		}

		static InvalidOperationException GetNoSessionAvailableException()
		{
			var currentThreadName = Thread.CurrentThread.Name;
			var currentThreadId = Thread.CurrentThread.ManagedThreadId;
			return new InvalidOperationException(string.Format("No current session available. CurrentThread: {0}({1}).", currentThreadName, currentThreadId));
		}

        static InvalidOperationException GetNoSessionAvailableException(object entity, object id)
        {
            var currentThreadName = Thread.CurrentThread.Name;
            var currentThreadId = Thread.CurrentThread.ManagedThreadId;
            return new InvalidOperationException(string.Format("No current session available. CurrentThread: {0}({1}). Entity: {2}, Id: {3}.", currentThreadName, currentThreadId, entity, id));
        }

        static bool TryCastToGuid(object obj, out Guid id)
        {
            // Only a boxed Guid matches; null or any other type gives false with Guid.Empty.
            if (obj is Guid)
            {
                id = (Guid)obj;
                return true;
            }

            id = Guid.Empty;
            return false;
        }
    }
}
