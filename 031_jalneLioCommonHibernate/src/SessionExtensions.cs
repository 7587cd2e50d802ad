using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;

namespace jalneLio.Common.Hibernate
{
	public static partial class SessionExtensions
	{
		#region flags

		/// <summary>
		/// Per-session flags. They are stored as "disabled" values so that a new default instance
		/// means everything is enabled.
		/// </summary>
		private sealed class SessionFlags
		{
			/// <summary>
			/// Выключает вызов session.Flush после каждого изменения
			/// для ускорения работы.
			/// </summary>
			public bool FlushAfterChangeDisabled;

			/// <summary>
			/// Отключает лог каждой одиночной вставки добавления или обновления
			/// </summary>
			public bool LogOnAddOrUpdateDisabled;

			/// <summary>
			/// Отключает лог каждого одиночного удаления
			/// </summary>
			public bool LogOnDeleteDisabled;

			/// <summary>
			/// Возвращает текущий уровень вложенности вызовов массовых операций.
			/// </summary>
			public int BulkOperationsDepth;
		}

		/// <summary>
		/// The weak table ties the flags to the session's lifetime without keeping the session
		/// alive.
		/// </summary>
		private static readonly ConditionalWeakTable<ISession, SessionFlags> Flags = new();

		private static SessionFlags GetFlags(ISession session)
		{
			if ( session == null ) throw new ArgumentNullException( nameof( session ) );

			return Flags.GetValue( session, _ => new SessionFlags() );
		}

		public static void SetFlushAfterChangeEnabled(this ISession session, bool enabled)
		{
			GetFlags( session ).FlushAfterChangeDisabled = !enabled;
		}
		
		public static bool GetFlushChangeEnabled(this ISession session)
		{
			return !GetFlags( session ).FlushAfterChangeDisabled;
		}

		public static void SetLogOnAddOrUpdateEnabled(this ISession session, bool enabled)
		{
			GetFlags( session ).LogOnAddOrUpdateDisabled = !enabled;
		}

		public static bool GetLogOnAddOrUpdateEnabled(this ISession session)
		{
			return !GetFlags( session ).LogOnAddOrUpdateDisabled;
		}

		public static void SetLogOnDeleteEnabled(this ISession session, bool enabled)
		{
			GetFlags( session ).LogOnDeleteDisabled = !enabled;
		}

		public static bool GetLogOnDeleteEnabled(this ISession session)
		{
			return !GetFlags( session ).LogOnDeleteDisabled;
		}

		/// <summary>
		/// Returns the new depth. Each enter must be paired with an exit.
		/// </summary>
		internal static int EnterBulkOperation(this ISession session)
		{
			var sessionFlags = GetFlags( session );
			return ++sessionFlags.BulkOperationsDepth;
		}

		internal static int ExitBulkOperation(this ISession session)
		{
			var sessionFlags = GetFlags( session );
			return --sessionFlags.BulkOperationsDepth;
		}

		public static MassOperationsLogger LogMassOperation(this ISession session, ILog log, int entitiesCount, Type entitiesType, MassOperationType operationType)
		{
			return new MassOperationsLogger( session, log, entitiesCount, entitiesType, operationType );
		}

		#endregion

		#region Singletons

		/// <summary>
		/// Process-wide caches keyed by entity type and shared across all sessions.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, Guid> SingletonIds = new();
		private static readonly ConcurrentDictionary<Type, object> SingletonInitLocks = new();

		public static TEntity TryGetSingleton<TEntity>(this ISession session) where TEntity : class, IEntity
		{
			if ( session is null ) throw new ArgumentNullException( nameof( session ) );

			// Fast path without the lock. Guid.Empty counts as not cached; a cached Id whose row
			// is gone is dropped and the table queried again.
			if ( TryGetAndUpdateIfNeededSingletonById<TEntity>( session, null, out var singleton ) )
				return singleton;

			lock ( SingletonInitLocks.GetOrAdd( typeof( TEntity ), _ => new object() ) )
			{
				if ( TryGetAndUpdateIfNeededSingletonById<TEntity>( session, null, out singleton ) )
					return singleton;

				// Any row counts as the singleton. If there is none, nothing is cached and null is
				// returned.
				singleton = session.QueryOver<TEntity>().Take( 1 ).SingleOrDefault();
				if ( singleton is not null )
					SingletonIds.TryAdd( typeof( TEntity ), singleton.Id );

				return singleton;
			}
		}

		public static TEntity GetOrCreateSingleton<TEntity>(this ISession session)
			where TEntity : class, IEntity, new()
		{
			return session.CreateOrUpdateSingleton( singletonCreator: () => new TEntity() );
		}

		public static TEntity GetOrCreateSingleton<TEntity>(this ISession session, Func<TEntity> singletonCreator)
			where TEntity : class, IEntity
		{
			return session.CreateOrUpdateSingleton( singletonCreator );
		}

		/// <summary>
		/// Обновляет синглтон-запись каждый раз при вызове метода (в том числе когда синглтон уже существует в БД)
		/// </summary>
		/// <param name="singletonCreator">Вернёт новый экземпляр синглтона, который затем будет задан из него</param>
		public static TEntity CreateOrUpdateSingleton<TEntity>(this ISession session, Func<TEntity> singletonCreator, Action<TEntity> singletonUpdater = null)
			where TEntity : class, IEntity
		{
			if ( singletonCreator is null ) throw new ArgumentNullException( nameof( singletonCreator ) );
				
			// Fast path. The updater, if given, also runs on the cached entity.
			if ( TryGetAndUpdateIfNeededSingletonById( session, singletonUpdater, out var singleton ) )
				return singleton;

			lock ( SingletonInitLocks.GetOrAdd( typeof( TEntity ), _ => new object() ) )
			{
				// Checked again under the lock, because another thread may have stored the Id
				// meanwhile.
				if ( TryGetAndUpdateIfNeededSingletonById( session, singletonUpdater, out singleton ) )
					return singleton;

				singleton = session.QueryOver<TEntity>().Take( 1 ).SingleOrDefault();
				if ( singleton is null )
				{
					// The new instance is saved and flushed immediately, so its row exists before
					// its Id is cached.
					singleton = singletonCreator();

					session.Save( singleton );
					session.Flush();
				}
				else // While the singleton entity exists, we should always update it in order to keep the application work valid
				{
					// Можно бы было делать Update если предназначенный к созданию объект отличается от существующего синглтона,
					// но для этого пришлось бы описывать в кете методы EntityEquals/IsProjectionEqualsWith,
					// что кажется перебором
					TryUpdateSingleton( session, singleton, singletonUpdater );
				}

				// Replaces any Id cached earlier for this type.
				SingletonIds.AddOrUpdate( typeof( TEntity ), _ => singleton.Id, (_, _) => singleton.Id );

				return singleton;
			}
		}

        /// <summary>
        /// Возвращает синглтон-объект данного типа. Если такого объекта нет, выпадает BusinessProcessException
        /// </summary>
        public static TEntity GetSingleton<TEntity>(this ISession session)
            where TEntity : class, IEntity
        {
            if ( session is null ) throw new ArgumentNullException( nameof( session ) );

            var singleton = session.TryGetSingleton<TEntity>();
            if ( singleton is null )
                throw new BusinessProcessException(
                    message: $"Singleton object of type {typeof( TEntity )} not found",
                    "Internal error." );

            return singleton;
        }

        /// <summary>
        /// Clears the process-wide caches. Later lookups query the database again.
        /// </summary>
        public static void ResetSingletons()
        {
            SingletonIds.Clear();
            SingletonInitLocks.Clear();
        }

        /// <summary>
        /// Loads the singleton by its cached Id and applies the updater to it. False when no Id is
        /// cached for the type or the row with that Id is gone (the cached Id is then dropped).
        /// </summary>
        private static bool TryGetAndUpdateIfNeededSingletonById<TEntity>(
            ISession session,
            Action<TEntity> singletonUpdater,
            out TEntity singleton)
            where TEntity : class, IEntity
        {
            singleton = null;
            if ( !SingletonIds.TryGetValue( typeof( TEntity ), out var singletonId ) || singletonId == Guid.Empty )
                return false;

            singleton = session.Get<TEntity>( singletonId );
            if ( singleton is null )
            {
                SingletonIds.TryRemove( typeof( TEntity ), out _ );
                return false;
            }

            TryUpdateSingleton( session, singleton, singletonUpdater );
            return true;
        }

        private static bool TryUpdateSingleton<TEntity>(
            ISession session,
            TEntity singleton,
            Action<TEntity> singletonUpdater)
            where TEntity : class, IEntity
        {
            // Without an updater the existing row is left unchanged.
            if ( singletonUpdater is null )
                return false;

            singletonUpdater( singleton );

            session.Save( singleton );
            session.Flush();

            return true;
        }

        #endregion
    }
}
