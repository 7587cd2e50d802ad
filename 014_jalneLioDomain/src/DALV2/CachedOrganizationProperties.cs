/*
 * Holds a trimmed, read-only view of an organization properties record for caching. The static
 * projection selects only the identifier and four settings, and aliases each one with the name of
 * the matching property here, so query rows can fill the private setters. The base class is
 * CachedEntity, and the class also implements IOrganizationProperties.
 */
namespace jalneLio.Domain.DALV2
{
    public class CachedOrganizationProperties : CachedEntity<BO.OrganizationProperties>, DAL.IOrganizationProperties
    {
        // Only the properties necessary to the application
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.OrganizationProperties>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.OrganizationProperties>(x => x.ConfirmationSmsTemplate), nameof(ConfirmationSmsTemplate))
            .Add(NHibernate.Criterion.Projections.Property<BO.OrganizationProperties>(x => x.HasDailyLimitPrograms), nameof(HasDailyLimitPrograms))
            .Add(NHibernate.Criterion.Projections.Property<BO.OrganizationProperties>(x => x.TransportUrl), nameof(TransportUrl))
            .Add(NHibernate.Criterion.Projections.Property<BO.OrganizationProperties>(x => x.UseDefaultConfirmationSmsTemplate), nameof(UseDefaultConfirmationSmsTemplate))
            ;

        /// <summary>
        /// Protected, so outside code cannot construct it directly; its values arrive through the
        /// private setters.
        /// </summary>
        protected CachedOrganizationProperties()
        {

        }

        public string ConfirmationSmsTemplate { get; private set; }
        public bool HasDailyLimitPrograms { get; private set; }
        public string TransportUrl { get; private set; }
        public bool UseDefaultConfirmationSmsTemplate { get; private set; }
    }
}
