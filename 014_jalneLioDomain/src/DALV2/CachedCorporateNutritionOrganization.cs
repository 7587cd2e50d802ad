/*
 * Describes a read-only cached snapshot of a corporate nutrition organization record. The
 * Projection selects columns from CorporateNutritionOrganization and names each result after a
 * property of this class, so a row read through it lines up with these private-set properties by
 * name. OrganizationOrNetworkId is the one column not taken from the entity itself: it is read
 * through the string alias "cmp", which exists only after ApplyJoins has joined the Company. A
 * query must therefore call ApplyJoins before using Projection. Instances cannot be created with
 * new outside this class and its subclasses, because the constructor is protected.
 */
using System;
using System.Linq.Expressions;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Класс для кешируемого объекта бизнес-логики "Корпоративное питание организации"
    /// </summary>
    public class CachedCorporateNutritionOrganization : CachedEntity<CorporateNutritionOrganization>, ICorporateNutritionOrganization, ICompanyIdLinkedEntity
    {
        /// <summary>
        ///  Поля для кэширования.
        /// </summary>
        public static readonly IProjection Projection =
         NHibernateExtensions.CachingProjectionList.Create()
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.Id), nameof(CachedEntity<CorporateNutritionOrganization>.Id))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.Comment), nameof(Comment))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.CompanyId), nameof(CompanyId))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.IsActive), nameof(IsActive))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.IsApplyForAllOrganizations), nameof(IsApplyForAllOrganizations))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.IsExchangeRateEnabled), nameof(IsExchangeRateEnabled))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.IsSendPush), nameof(IsSendPush))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.Name), nameof(Name))
           .Add(Projections.Property("cmp.OrganizationOrNetworkId"), nameof(OrganizationOrNetworkId))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.OriginBonusSettingsId), nameof(OriginBonusSettingsId))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.ProgramType), nameof(ProgramType))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.PushEndpoint.Id), nameof(PushEndpointId))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.RefillType), nameof(RefillType))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.Revision), nameof(Revision))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.ServiceFrom), nameof(ServiceFrom))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.ServiceTo), nameof(ServiceTo))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.TemplateType), nameof(TemplateType))
           .Add(Projections.Property<CorporateNutritionOrganization>(x => x.WalletNotificationType), nameof(WalletNotificationType))
        ;

        /// <summary>
        /// This field is never assigned and holds no data. It exists so that ApplyJoins can name a
        /// join alias. NHibernate takes the alias name from the member in the expression, which
        /// gives "cmp". That matches the literal "cmp.OrganizationOrNetworkId" in Projection, so
        /// renaming the field without changing that string breaks the projected column.
        /// </summary>
        private static readonly Company cmp;

        /// <summary>
        /// конструктор
        /// </summary>
        protected CachedCorporateNutritionOrganization() { }

        /// <summary>
        /// Присоединяет таблицы к запросу.
        /// </summary>
        /// <param name="query"> запрос.</param>
        public static void ApplyJoins(IQueryOver<CorporateNutritionOrganization, CorporateNutritionOrganization> query)
        {
            // Joins Company under the alias "cmp", which Projection needs in order to read
            // OrganizationOrNetworkId. JoinAlias without an explicit join type is an inner join.
            // As a result, organizations whose Company cannot be joined are left out of the query
            // results. The join must be applied before the query runs with Projection, otherwise
            // the "cmp" alias is unknown.
            query.JoinAlias(x => x.Company, () => cmp);
        }
        /// <inheritdoc cref="CorporateNutritionOrganization.Comment"/>
        public string Comment { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.CompanyId"/>
        public short CompanyId { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.IsActive"/>
        public bool IsActive { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.IsApplyForAllOrganizations"/>
        public bool IsApplyForAllOrganizations { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.IsExchangeRateEnabled"/>
        public bool IsExchangeRateEnabled { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.IsSendPush"/>
        public bool IsSendPush { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.Name"/>
        public string Name { get; private set; }

        /// <inheritdoc cref="ICompanyIdLinkedEntity.OrganizationOrNetworkId"/>
        public Guid OrganizationOrNetworkId { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.OriginBonusSettingsId"/>
        public Guid? OriginBonusSettingsId { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.ProgramType"/>
        public ProgramType ProgramType { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.PushEndpointId"/>
        public Guid? PushEndpointId { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.RefillType"/>
        public RefillType RefillType { get; private set; }

        /// <inheritdoc cref="CorporateNutritionOrganization.Revision"/>
        public long Revision { get; private set; }
        /// <inheritdoc cref="CorporateNutritionOrganization.ServiceFrom"/>
        public DateTime ServiceFrom { get; private set; }
        /// <inheritdoc cref="CorporateNutritionOrganization.ServiceTo"/>
        public DateTime? ServiceTo { get; private set; }
        /// <inheritdoc cref="CorporateNutritionOrganization.TemplateType"/>
        public TemplateType TemplateType { get; private set; }
        /// <inheritdoc cref="CorporateNutritionOrganization.WalletNotificationType"/>
        public WalletNotificationType WalletNotificationType { get; private set; }
    }
}
