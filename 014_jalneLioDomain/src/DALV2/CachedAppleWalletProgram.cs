/*
 * Holds a read-only snapshot of an AppleWalletProgram row. The static Projection hides the base
 * one and reads only the program's Id, its Company's Id and its IsActive flag.
 */
namespace jalneLio.Domain.DALV2
{
    using jalneLio.Common.Hibernate;
    using jalneLio.Domain.BO.AppleWallet;
    using jalneLio.Domain.DAL;

    using NHibernate.Criterion;

    using static jalneLio.Common.Hibernate.NHibernateExtensions;

    public class CachedAppleWalletProgram : CachedEntity<AppleWalletProgram>, IAppleWalletProgram
    {
        public new static readonly IProjection Projection = 
            CachingProjectionList.Create()
                .Add(Projections.Property<AppleWalletProgram>(x => x.Id), nameof(AppleWalletProgram.Id))
                .Add(Projections.Property<AppleWalletProgram>(x => x.Company.Id), nameof(AppleWalletProgram.CompanyId))
                .Add(Projections.Property<AppleWalletProgram>(x => x.IsActive), nameof(AppleWalletProgram.IsActive));

        protected CachedAppleWalletProgram()
        {
        }

        #region Fields

        /// <summary>
        /// A non-nullable short, filled from Company.Id under the CompanyId alias.
        /// </summary>
        public short CompanyId { get; private set; }
        public bool IsActive { get; private set; }

        #endregion
    }
}
