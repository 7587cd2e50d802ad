/*
 * Holds a read-only snapshot of a BlockedNotification, filled from the static projection whose
 * aliases are the nameof of the matching properties here.
 */
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;
using System;
using jalneLio.Common.Enums;
using static jalneLio.Common.Hibernate.NHibernateExtensions;

#nullable enable

namespace jalneLio.Domain.DALV2
{
	public class CachedBlockedNotification : CachedEntity<BlockedNotification>, IBlockedNotification
	{
		/// <summary>
		/// Используется при выборке с помощью NoTracking.
		/// </summary>
		public static readonly IProjection Projection = CachingProjectionList.Create()
			.Add(Projections.Property<BlockedNotification>(x => x.Id), nameof(Id))
			.Add(Projections.Property<BlockedNotification>(x => x.Company.Id), nameof(CompanyId))
			.Add(Projections.Property<BlockedNotification>(x => x.NotificationType), nameof(NotificationType))
			.Add(Projections.Property<BlockedNotification>(x => x.Reason), nameof(Reason))
			.Add(Projections.Property<BlockedNotification>(x => x.WhenCreated), nameof(WhenCreated));

		protected CachedBlockedNotification() { }

		/// <summary>
		/// Taken from the Company.Id path in the projection, so only the company's key is kept, not
		/// the Company object.
		/// </summary>
		public short CompanyId { get; private set; }

		/// <summary>
		/// Starts as Undefined and keeps that value if nothing sets it through the private setter.
		/// </summary>
		public BlockedNotificationType NotificationType { get; private set; } = BlockedNotificationType.Undefined;

		public string? Reason { get; private set; }

		public DateTime WhenCreated { get; private set; }
	}
}
