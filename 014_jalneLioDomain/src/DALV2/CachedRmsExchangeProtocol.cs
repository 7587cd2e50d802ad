/*
 * Caches an RMS exchange protocol row as its exchange type, its version and the id of its owning
 * organization. The projection aliases match the property names, so rows map onto the private
 * setters.
 */
namespace jalneLio.Domain.DALV2
{
    public class CachedRmsExchangeProtocol : CachedEntity<BO.RmsExchange.RmsExchangeProtocol>, DAL.IRmsExchangeProtocol
    {
        // Only the properties necessary to the application
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.RmsExchange.RmsExchangeProtocol>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.RmsExchange.RmsExchangeProtocol>(x => x.ExchangeType), nameof(ExchangeType))
            .Add(NHibernate.Criterion.Projections.Property<BO.RmsExchange.RmsExchangeProtocol>(x => x.Organization.Id), nameof(OrganizationId))
            .Add(NHibernate.Criterion.Projections.Property<BO.RmsExchange.RmsExchangeProtocol>(x => x.Version), nameof(Version))
            ;

        protected CachedRmsExchangeProtocol()
        {

        }

        public BO.RmsExchange.RmsExchangeType ExchangeType { get; private set; }
        public System.Guid OrganizationId { get; private set; }
        public int Version { get; private set; }
    }
}
