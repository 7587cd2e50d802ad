/*
 * Holds a read-only snapshot of an ApiClientToOrganizationLink row, with private setters and a
 * protected constructor. The static Projection hides the base one. It reads the access right, its
 * change source, the available license count and the last update date, plus the Guid ids of the
 * linked API client and organization.
 */
namespace jalneLio.Domain.DALV2
{
	using System;

	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO.Api;
	using jalneLio.Domain.DAL;

	using NHibernate.Criterion;

	using static jalneLio.Common.Hibernate.NHibernateExtensions;

    public class CachedApiClientToOrganizationLink : CachedEntity<ApiClientToOrganizationLink>, IApiClientToOrganizationLink
    {
        /// <summary>
        /// The ApiClient and Organization aliases reuse the entity's navigation property names but
        /// carry ApiClient.Id and Organization.Id. That is why the matching properties here are
        /// Guid values rather than objects. Each alias equals a property name on this class.
        /// </summary>
        public new static readonly IProjection Projection =
            CachingProjectionList.Create()
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.Id), nameof(ApiClientToOrganizationLink.Id))
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.AccessRight), nameof(ApiClientToOrganizationLink.AccessRight))
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.AccessRightChangeSource), nameof(ApiClientToOrganizationLink.AccessRightChangeSource))
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.ApiClient.Id), nameof(ApiClientToOrganizationLink.ApiClient))
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.AvailableLicenseCount), nameof(ApiClientToOrganizationLink.AvailableLicenseCount))
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.LastUpdateDate), nameof(ApiClientToOrganizationLink.LastUpdateDate))
                .Add(Projections.Property<ApiClientToOrganizationLink>(x => x.Organization.Id), nameof(ApiClientToOrganizationLink.Organization));

        protected CachedApiClientToOrganizationLink()
        {
        }

        #region  Fields  

        public ApiAccessRight AccessRight { get; private set; }

        public AccessRightChangeSource AccessRightChangeSource { get; private set; }

        public Guid ApiClient { get; private set; }

        public int AvailableLicenseCount { get; private set; }

        /// <summary>
        /// Nullable, so a link with no last update date yields null here instead of a default date.
        /// </summary>
        public DateTime? LastUpdateDate { get; private set; }

        public Guid Organization { get; private set; }

        #endregion
    }
}
