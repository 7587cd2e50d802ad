using System;
using System.Linq.Expressions;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Класс для кешируемого объекта бизнес-логики "Корпоративное питание организации"
    /// </summary>
    public class CachedCorporateNutritionOrganizationApplyToOrganization : CachedEntity<CorporateNutritionOrganizationApplyToOrganization>,
        ICorporateNutritionOrganizationApplyToOrganization
    {
        /// <summary>
        ///  Поля для кэширования.
        /// </summary>
        public static readonly IProjection Projection =
          NHibernateExtensions.CachingProjectionList.Create()
            .Add(Projections.Property<CorporateNutritionOrganizationApplyToOrganization>(x => x.Id), nameof(CachedEntity<CorporateNutritionOrganizationApplyToOrganization>.Id))
            .Add(Projections.Property<CorporateNutritionOrganizationApplyToOrganization>(x => x.CorporateNutritionOrganization.Id), nameof(CorporateNutritionOrganizationId))
            .Add(Projections.Property<CorporateNutritionOrganizationApplyToOrganization>(x => x.Organization.Id), nameof(OrganizationId))
        ;

        /// <summary>
        /// конструктор
        /// </summary>
        protected CachedCorporateNutritionOrganizationApplyToOrganization() { }

        /// <inheritdoc cref="CorporateNutritionOrganizationApplyToOrganization.CorporateNutritionOrganizationId"/>
        public Guid CorporateNutritionOrganizationId { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganizationApplyToOrganization.OrganizationId"/>
        public Guid OrganizationId { get; private set; }
    }
}
