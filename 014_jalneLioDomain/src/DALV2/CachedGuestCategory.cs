/*
 * Read-only copy of a guest category record, deriving from DeletableCachedEntity rather than
 * CachedEntity and paired with a projection of its columns. Projection names ten GuestCategory
 * properties, each with its own name as alias. Id and IsDeleted are among them although this class
 * declares neither; the other eight map to the getters below, whose setters are private.
 */
namespace jalneLio.Domain.DALV2
{
// ReSharper disable once RedundantUsingDirective

    using System;

    using jalneLio.Common.Enums;
    using jalneLio.Common.Hibernate;
    using jalneLio.Domain.BO;
    using jalneLio.Domain.BO.DaldeZa;

    using JetBrains.Annotations;

    using NHibernate.Criterion;

    [PublicAPI]
    public class CachedGuestCategory : DeletableCachedEntity<GuestCategory>, DAL.IGuestCategory
    {
        /// <summary>
        /// Built once when the type initializes and shared by every query that uses it. Besides Id,
        /// it also selects IsDeleted, which the CachedEntity-based projections do not select, and
        /// it carries Mask and Revision as 64-bit values.
        /// </summary>
        public static readonly IProjection Projection = NHibernateExtensions.CachingProjectionList.Create()
            .Add(Projections.Property<GuestCategory>(x => x.Id), "Id")
            .Add(Projections.Property<GuestCategory>(x => x.IsDeleted), "IsDeleted")
            .Add(Projections.Property<GuestCategory>(x => x.CompanyId), "CompanyId")
            .Add(Projections.Property<GuestCategory>(x => x.IsDefaultForNewGuests), "IsDefaultForNewGuests")
            .Add(Projections.Property<GuestCategory>(x => x.IsRank), "IsRank")
            .Add(Projections.Property<GuestCategory>(x => x.Mask), "Mask")
            .Add(Projections.Property<GuestCategory>(x => x.Name), "Name")
            .Add(Projections.Property<GuestCategory>(x => x.Revision), "Revision")
            .Add(Projections.Property<GuestCategory>(x => x.Source), "Source")
            .Add(Projections.Property<GuestCategory>(x => x.Status), "Status");

        // Protected для инициализации через Int64 Deserialize
        protected CachedGuestCategory()
        {
        }

        public short CompanyId { get; private set; }

        public bool IsDefaultForNewGuests { get; private set; }

        public bool IsRank { get; private set; }

        public long Mask { get; private set; }

        public string Name { get; private set; }

        public long Revision { get; private set; }

        public GuestCategorySource Source { get; private set; }

        public GuestCategoryStatus Status { get; private set; }
    }
}
