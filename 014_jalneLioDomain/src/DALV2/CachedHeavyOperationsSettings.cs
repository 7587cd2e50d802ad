/*
 * Holds a read-only snapshot of HeavyOperationsSettings with only its id and BlockedNotifications
 * value, selected through one shared projection built in the static constructor.
 */
using System.Linq.Expressions;

using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;

namespace jalneLio.Domain.DALV2
{
	public class CachedHeavyOperationsSettings : CachedEntity<HeavyOperationsSettings>, IHeavyOperationsSettings
	{
		public static readonly IProjection Projection;
		protected CachedHeavyOperationsSettings()
		{
		}
		public BlockedNotificationType BlockedNotifications {
			get;
			private set;
		}
		static CachedHeavyOperationsSettings()
		{
			// The alias BlockedNotifications must keep matching the property name declared above.
			Projection = NHibernateExtensions.CachingProjectionList.Create().Add(Projections.Property<HeavyOperationsSettings>(x => x.Id), "Id").Add(Projections.Property<HeavyOperationsSettings>(x => x.BlockedNotifications), "BlockedNotifications");
			
		}
	}
}
