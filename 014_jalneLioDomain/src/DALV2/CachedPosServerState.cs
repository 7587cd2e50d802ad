/*
 * Keeps a cached snapshot of a POS server's synchronization state. The projection reads the
 * identifier, the POS id, the sync priority and three exchange timestamps, and aliases each with
 * the property name here so that results fill the matching private setters.
 */
namespace jalneLio.Domain.DALV2
{
    public class CachedPosServerState : CachedEntity<BO.Monitoring.PosServerState>, DAL.IPosServerState
    {
        // Only the properties necessary to the application
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.Monitoring.PosServerState>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.Monitoring.PosServerState>(x => x.LastSyncErrorExchangeTime), nameof(LastSyncErrorExchangeTime))
            .Add(NHibernate.Criterion.Projections.Property<BO.Monitoring.PosServerState>(x => x.LastSyncExchangeTime), nameof(LastSyncExchangeTime))
            .Add(NHibernate.Criterion.Projections.Property<BO.Monitoring.PosServerState>(x => x.LastSyncSuccessExchangeTime), nameof(LastSyncSuccessExchangeTime))
            .Add(NHibernate.Criterion.Projections.Property<BO.Monitoring.PosServerState>(x => x.PosId), nameof(PosId))
            .Add(NHibernate.Criterion.Projections.Property<BO.Monitoring.PosServerState>(x => x.SyncPriority), nameof(SyncPriority))
            ;

        protected CachedPosServerState()
        {

        }

        /// <summary>
        /// The three timestamps are nullable, so a missing stored value stays null instead of
        /// becoming DateTime.MinValue. Callers must check HasValue before comparing them.
        /// </summary>
        public System.DateTime? LastSyncErrorExchangeTime { get; private set; }
        public System.DateTime? LastSyncExchangeTime { get; private set; }
        public System.DateTime? LastSyncSuccessExchangeTime { get; private set; }
        public System.Guid PosId { get; private set; }
        /// <summary>
        /// This property is typed as the RequestPriority enum, so the projected column must hold a
        /// value that converts to that enum.
        /// </summary>
        public Common.Enums.RequestPriority SyncPriority { get; private set; }
    }
}
