using System;
using System.Linq.Expressions;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO.GuestCategory;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Класс для кешируемого BO "Изменение категории гостя".
    /// </summary>
    public class CachedChangeGuestCategoryTransaction : CachedEntity<ChangeGuestCategoryTransaction>, IChangeGuestCategoryTransaction
    {
        /// <summary>
        ///  Поля для кэширования.
        /// </summary>
        public static readonly IProjection Projection =
        NHibernateExtensions.CachingProjectionList.Create()
                .Add(Projections.Property<ChangeGuestCategoryTransaction>(x => x.Id), nameof(CachedEntity<ChangeGuestCategoryTransaction>.Id))
                .Add(Projections.Property<ChangeGuestCategoryTransaction>(x => x.Company.Id), nameof(CompanyId))
                .Add(Projections.Property<ChangeGuestCategoryTransaction>(x => x.CreatedOn), nameof(CreatedOn))
           ;

        /// <summary>
        /// конструктор
        /// </summary>
        protected CachedChangeGuestCategoryTransaction() { }

        /// <inheritdoc cref="ChangeGuestCategoryTransaction.CompanyId"/>
        public short CompanyId { get; private set; }
        /// <inheritdoc cref="ChangeGuestCategoryTransaction.CreatedOn"/>
        public DateTimeOffset CreatedOn { get; private set; }
    }
}
