/*
 * Holds a read-only snapshot of a GuestChangedSubscription, with its organization's company id
 * flattened into CompanyId. A query must first call ApplyJoins, which joins Organization under the
 * alias org. The shared Projection then reads the string path org.Company.Id through that alias,
 * along with the subscription's own columns and the ids of its Network and Organization.
 */
using System;
using System.Linq.Expressions;

using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;

namespace jalneLio.Domain.DALV2
{
	public class CachedGuestChangedSubscription : CachedEntity<GuestChangedSubscription>, IGuestChangedSubscription, IWalletBalanceChangedSubscription
	{
		public static readonly IProjection Projection;
		/// <summary>
		/// Never assigned; only its name matters, because the join expression turns it into the
		/// alias org that the projection's string path refers to.
		/// </summary>
		private static readonly OrganizationExtended org;
		protected CachedGuestChangedSubscription()
		{
		}
		/// <summary>
		/// Without this join, the path org.Company.Id in Projection has no alias to resolve
		/// against, so call this on the query before applying Projection.
		/// </summary>
		public static void ApplyJoins(IQueryOver<GuestChangedSubscription, GuestChangedSubscription> query)
		{
			query.JoinAlias(x => x.Organization, () => org);
		}
		public string BatchUrl {
			get;
			private set;
		}
		public short CompanyId {
			get;
			private set;
		}
		public DateTimeOffset CreatedOn {
			get;
			private set;
		}
		public bool IsDeleted {
			get;
			private set;
		}
		public string Name {
			get;
			private set;
		}
		public Guid? NetworkId {
			get;
			private set;
		}
		public Guid OrganizationId {
			get;
			private set;
		}
		public long Revision {
			get;
			private set;
		}
		public string SubscriptionPassword {
			get;
			private set;
		}
		public GuestSubscriptionTypes SubscriptionTypes {
			get;
			private set;
		}
		/// <summary>
		/// Not part of the projection; every instance reports SenderType.Unknown.
		/// </summary>
		public SenderType TargetSenderType {
			get {
				return SenderType.Unknown;
			}
		}
		public string Url {
			get;
			private set;
		}
		static CachedGuestChangedSubscription()
		{
			// NetworkId is a nullable Guid, unlike OrganizationId, so it can hold no value when
			// the projected Network id is null.
			Projection = NHibernateExtensions.CachingProjectionList.Create().Add(Projections.Property<GuestChangedSubscription>(x => x.Id), "Id").Add(Projections.Property<GuestChangedSubscription>(x => x.BatchUrl), "BatchUrl").Add(Projections.Property("org.Company.Id"), "CompanyId").Add(Projections.Property<GuestChangedSubscription>(x => x.CreatedOn), "CreatedOn").Add(Projections.Property<GuestChangedSubscription>(x => x.IsDeleted), "IsDeleted").Add(Projections.Property<GuestChangedSubscription>(x => x.Name), "Name").Add(Projections.Property<GuestChangedSubscription>(x => x.Network.Id), "NetworkId").Add(Projections.Property<GuestChangedSubscription>(x => x.Organization.Id), "OrganizationId").Add(Projections.Property<GuestChangedSubscription>(x => x.Revision), "Revision").Add(Projections.Property<GuestChangedSubscription>(x => x.SubscriptionPassword), "SubscriptionPassword").Add(Projections.Property<GuestChangedSubscription>(x => x.SubscriptionTypes), "SubscriptionTypes").Add(Projections.Property<GuestChangedSubscription>(x => x.Url), "Url");
			
		}
	}
}
