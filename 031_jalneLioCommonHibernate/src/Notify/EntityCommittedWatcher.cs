/*
 * Collects, per thread, the ids of entities saved, updated or deleted through session events and,
 * after the main transaction commits, tells registered listeners what changed. The save/update and
 * delete callbacks fill two thread-local maps keyed by the entity's runtime type. AfterMainCommit
 * reads them, notifies type listeners, then id listeners, then deletion listeners, and clears both
 * maps. A main rollback clears the maps without notifying anyone, while internal commits and
 * rollbacks leave them untouched, so changes build up until the outer transaction ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Type;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Notify
{
	public class EntityCommittedWatcher : EmptySessionNotificationListener, ITransactionNotificationListener
	{
		private readonly IEntityOfTypeCommitedListener[]         changeByTypeListeners;
		private readonly IEntityByIdCommittedListener[]          changeByIdsListeners;
		private readonly IEntityByIdDeletionListener[] deletionByIdsListeners;

		/// <summary>
		/// Thread-local so that sessions on different threads keep separate records; each thread
		/// gets its own map on first access.
		/// </summary>
		private readonly ThreadLocal<Dictionary<Type, ISet<Guid>>> changedEntitiesHolder = new ThreadLocal<Dictionary<Type, ISet<Guid>>>( () => new Dictionary<Type, ISet<Guid>>() );
		private readonly ThreadLocal<Dictionary<Type, ISet<Guid>>> deletedEntitiesHolder = new ThreadLocal<Dictionary<Type, ISet<Guid>>>( () => new Dictionary<Type, ISet<Guid>>() );

		public EntityCommittedWatcher(IEntityOfTypeCommitedListener[] changeByTypeListeners, IEntityByIdCommittedListener[] changeByIdsListeners, IEntityByIdDeletionListener[] deletionByIdsListeners)
		{
			this.changeByTypeListeners = changeByTypeListeners;
			this.changeByIdsListeners = changeByIdsListeners;
			// Disabled deletion listeners are dropped once here, so changing
			// IsDeletionListenerEnabled later has no effect on this instance.
			this.deletionByIdsListeners = deletionByIdsListeners.Where(x => x.IsDeletionListenerEnabled).ToArray();
		}

		public override void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
		{
			base.OnSaveOrUpdate(session, entity, id, currentState, previousState, propertyNames, types);
			changedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>() ).Add(id);
		}

		public override void OnDelete(ISession session, object entity, Guid id)
		{
			base.OnDelete(session, entity, id);
			// Registering the type with an empty set makes a deletion count as a change of that
			// type for type listeners, while id listeners get no ids from it and are skipped.
			changedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>());
			deletedEntitiesHolder.Value.GetOrAdd(entity.GetType(), _ => new HashSet<Guid>()).Add(id);
		}

		public void AfterMainCommit(ISession session, TransactionContext context)
		{
			// Skips threads that never recorded anything, so the maps are not created just to be
			// found empty.
			if (!changedEntitiesHolder.IsValueCreated && !deletedEntitiesHolder.IsValueCreated)
			{
				return;
			}

			Dictionary<Type, ISet<Guid>> changedEntities = changedEntitiesHolder.Value;
			Dictionary<Type, ISet<Guid>> deletedEntities = deletedEntitiesHolder.Value;

			if (changedEntities.Any())
			{
				foreach (var typeListener in changeByTypeListeners)
				{
					Dictionary<Type, ISet<Guid>>.KeyCollection changedTypes = changedEntities.Keys;
					NotifyListenerIfNeeded( typeListener, changedTypes );
				}

				foreach (IEntityByIdCommittedListener changeListener in changeByIdsListeners)
				{
					NotifyListenerIfNeeded( changeListener, changedEntities );
				}
			}

			if (deletedEntities.Any())
			{
				foreach (IEntityByIdDeletionListener deleteListener in deletionByIdsListeners)
				{
					NotifyListenerIfNeeded( deleteListener, deletedEntities );
				}
			}
			// Clearing instead of replacing keeps this thread's map instances for its next
			// transaction.
			changedEntitiesHolder.Value.Clear();
			deletedEntitiesHolder.Value.Clear();
		}

		public void AfterMainRollback(ISession session, TransactionContext context)
		{
			changedEntitiesHolder.Value.Clear();
			deletedEntitiesHolder.Value.Clear();
		}

		public void AfterInternalCommit(ISession session, TransactionContext context)
		{
		}

		public void AfterInternalRollback(ISession session, TransactionContext context)
		{
		}

		private static void NotifyListenerIfNeeded(IEntityByIdCommittedListener listener, IReadOnlyDictionary<Type, ISet<Guid>> changedEntities)
		{
			HashSet<Guid> changedEntityIds = new HashSet<Guid>();

			// An abstract listener type gathers ids from every recorded subtype, but a concrete
			// type matches only exactly, so its subclasses are left out. Example: listening to
			// abstract Base with {A: {1}, B: {2}}, where both derive from Base, gives {1, 2}.
			if (listener.TypeToListen.IsAbstract)
			{
				changedEntityIds.AddRange(changedEntities.Where(kvp => listener.TypeToListen.IsAssignableFrom(kvp.Key)).SelectMany(kvp => kvp.Value));
			}
			else
			{
				if (changedEntities.TryGetValue(listener.TypeToListen, out ISet<Guid> changes ))
				{
					changedEntityIds.AddRange(changes);
				}
			}

			if (changedEntityIds.Count > 0)
			{
				listener.AfterCommit(changedEntityIds);
			}
		}

		private static void NotifyListenerIfNeeded(IEntityOfTypeCommitedListener listener, Dictionary<Type,ISet<Guid>>.KeyCollection changedTypes)
		{
			HashSet<Type> typesToNotifyAbout = new HashSet<Type>();
			foreach (Type listenerType in listener.TypesToListen)
			{
				if (listenerType.IsAbstract)
				{
					typesToNotifyAbout.AddRange( changedTypes.Where(changedType => listenerType.IsAssignableFrom(changedType)) );
				}
				else if (changedTypes.Contains( listenerType ))
				{
					typesToNotifyAbout.Add( listenerType );
				}
			}

			if (typesToNotifyAbout.Count > 0)
			{
				listener.AfterCommit( typesToNotifyAbout.ToArray() );
			}
		}

		/// <summary>
		/// The result is keyed by the listener's type, not the concrete type, so ids of several
		/// subtypes are merged under one abstract key; the listener is called only if at least one
		/// type yields ids.
		/// </summary>
		private static void NotifyListenerIfNeeded(IEntityByIdDeletionListener listener, IReadOnlyDictionary<Type, ISet<Guid>> deletedIdsByTypes)
		{
			Dictionary<Type,ISet<Guid>> deletedIdsByNeededTypes = new Dictionary<Type, ISet<Guid>>();
			foreach (Type listenerType in listener.TypesToListen)
			{
				if (listenerType.IsAbstract)
				{
					var deletedIdsByType = deletedIdsByTypes.Where( deletedIdsByType => listenerType.IsAssignableFrom( deletedIdsByType.Key ) ).SelectMany(kvp => kvp.Value).ToArray();
					if (deletedIdsByType.Any())
					{
						deletedIdsByNeededTypes.GetOrAdd( listenerType, () => new HashSet<Guid>() ).AddRange( deletedIdsByType );
					}
				}
				else if (deletedIdsByTypes.ContainsKey( listenerType ) && deletedIdsByTypes[listenerType].Any())
				{
					deletedIdsByNeededTypes.GetOrAdd( listenerType, () => new HashSet<Guid>() ).AddRange( deletedIdsByTypes[listenerType] );
				}
			}

			if (deletedIdsByNeededTypes.Any())
			{
				listener.AfterCommit( deletedIdsByNeededTypes );
			}
		}
	}
}
