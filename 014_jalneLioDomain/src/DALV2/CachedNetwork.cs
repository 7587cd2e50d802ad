/*
 * Exposes a read-only, flattened copy of a network. The static constructor builds the shared
 * Projection, which selects six Network values, reduces Company to its Id, and aliases each value
 * with the name of a property here. Every property has a private setter, so consumers can only
 * read them.
 */
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Type;
using NetworkSettingsForAddedOrganizations = jalneLio.Service.Contracts.CompanyExport.Data.NetworkSettingsForAddedOrganizations;

namespace jalneLio.Domain.DALV2
{
	public class CachedNetwork : CachedEntity< Network >, INetwork
	{
		static CachedNetwork()
		{
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add( Projections.Property< Network >( x => x.Id ), "Id" )
				.Add( Projections.Property< Network >( x => x.Company.Id ), "CompanyId" )
				.Add( Projections.Property< Network >( x => x.ExternalId ), "ExternalId" )
				.Add( Projections.Property< Network >( x => x.Name ), "Name" )
				.Add( Projections.Property< Network >( x => x.Revision ), "Revision" )
				.Add( Projections.Property< Network >( x => x.SettingsForAddedOrganizations ), "SettingsForAddedOrganizations" );
		}

		protected CachedNetwork()
		{
		}

		public short CompanyId
		{
			get; private set;
		}

		public string ExternalId
		{
			get; private set;
		}

		public string Name
		{
			get; private set;
		}

		public long Revision
		{
			get; private set;
		}

		/// <summary>
		/// Refers to the service-contract NetworkSettingsForAddedOrganizations type through the
		/// using alias declared above.
		/// </summary>
		public NetworkSettingsForAddedOrganizations SettingsForAddedOrganizations
		{
			get; private set;
		}

		public static readonly IProjection Projection;
	}
}
