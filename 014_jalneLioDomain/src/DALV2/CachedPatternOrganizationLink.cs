/*
 * Caches the link between a company and an organization or network. The projection reads the
 * identifier, the company id and the two organization ids into properties of the same names.
 */
namespace jalneLio.Domain.DALV2
{
    public class CachedPatternOrganizationLink : CachedEntity<BO.PatternOrganizationLink>, DAL.IPatternOrganizationLink
    {
        // Only the properties necessary to the application
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.PatternOrganizationLink>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.PatternOrganizationLink>(x => x.CompanyId), nameof(CompanyId))
            .Add(NHibernate.Criterion.Projections.Property<BO.PatternOrganizationLink>(x => x.OrganizationId), nameof(OrganizationId))
            .Add(NHibernate.Criterion.Projections.Property<BO.PatternOrganizationLink>(x => x.OrganizationOrNetworkId), nameof(OrganizationOrNetworkId))
            ;

        protected CachedPatternOrganizationLink()
        {

        }

        public short CompanyId { get; private set; }
        public System.Guid OrganizationId { get; private set; }
        public System.Guid OrganizationOrNetworkId { get; private set; }
        /// <summary>
        /// This value is computed here and not read from the query. It is true only when the two
        /// ids differ, so a row whose OrganizationOrNetworkId repeats OrganizationId gives false.
        /// </summary>
        public bool IsNetwork => OrganizationId != OrganizationOrNetworkId;
    }
}
