/*
 * Exposes a read-only, flattened copy of a merged-organization guest redirection that holds three
 * Guids: the merged guest, the network guest and the organization. The static constructor builds
 * the shared Projection and reduces Organization to its Id under the alias OrganizationId. Unlike
 * the campaign snapshots, this snapshot neither projects nor exposes a company id.
 */
using jalneLio.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
	public class CachedMergedOrganizationGuestRedirection : CachedEntity< MergedOrganizationGuestRedirection >, IMergedOrganizationGuestRedirection
	{
		static CachedMergedOrganizationGuestRedirection()
		{
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add( Projections.Property< MergedOrganizationGuestRedirection >( x => x.Id ), "Id" )
				.Add( Projections.Property< MergedOrganizationGuestRedirection >( x => x.MergedGuestId ), "MergedGuestId" )
				.Add( Projections.Property< MergedOrganizationGuestRedirection >( x => x.NetworkGuestId ), "NetworkGuestId" )
				.Add( Projections.Property< MergedOrganizationGuestRedirection >( x => x.Organization.Id), "OrganizationId" );
		}

		protected CachedMergedOrganizationGuestRedirection()
		{
		}

		public System.Guid MergedGuestId
		{
			get; private set;
		}

		public System.Guid NetworkGuestId
		{
			get; private set;
		}
		
		public System.Guid OrganizationId
		{
			get; private set;
		}

		public static readonly IProjection Projection;
	}
}
