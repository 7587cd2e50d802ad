/*
 * Caches a trimmed transaction record. The projection reads the identifier, the creation time and
 * the ids of the related company and login info, and reduces each association to its key.
 */
namespace jalneLio.Domain.DALV2
{
    public class CachedTransaction : CachedEntity<BO.Transaction.Transaction>, DAL.ITransaction
    {
        // Only the properties necessary to the application
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.Transaction.Transaction>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.Transaction.Transaction>(x => x.Company.Id), nameof(CompanyId))
            .Add(NHibernate.Criterion.Projections.Property<BO.Transaction.Transaction>(x => x.CreatedOn), nameof(CreatedOn))
            .Add(NHibernate.Criterion.Projections.Property<BO.Transaction.Transaction>(x => x.SpecificLoginInfo.Id), nameof(SpecificLoginInfoId))
            ;

        protected CachedTransaction()
        {

        }

        public short CompanyId { get; private set; }
        public System.DateTimeOffset CreatedOn { get; private set; }
        /// <summary>
        /// Nullable, so a transaction with no specific login info projects to null rather than to
        /// an empty Guid.
        /// </summary>
        public System.Guid? SpecificLoginInfoId { get; private set; }
    }
}
