/*
 * Caches the front-end SMS template pieces for a culture. The projection reads the identifier, the
 * confirmation prefix and suffix, and the culture name into properties of the same names.
 */
namespace jalneLio.Domain.DALV2
{
    public class CachedSmsTemplatesFront : CachedEntity<BO.SmsTemplatesFront>, DAL.ISmsTemplatesFront
    {
        // Only the properties necessary to the application
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.SmsTemplatesFront>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.SmsTemplatesFront>(x => x.ConfirmationSmsPrefix), nameof(ConfirmationSmsPrefix))
            .Add(NHibernate.Criterion.Projections.Property<BO.SmsTemplatesFront>(x => x.ConfirmationSmsSuffix), nameof(ConfirmationSmsSuffix))
            .Add(NHibernate.Criterion.Projections.Property<BO.SmsTemplatesFront>(x => x.CultureName), nameof(CultureName))
            ;

        protected CachedSmsTemplatesFront()
        {

        }

        /// <summary>
        /// Only the prefix and suffix are held; this class stores no full message and builds none.
        /// </summary>
        public string ConfirmationSmsPrefix { get; private set; }
        public string ConfirmationSmsSuffix { get; private set; }
        public string CultureName { get; private set; }
    }
}
