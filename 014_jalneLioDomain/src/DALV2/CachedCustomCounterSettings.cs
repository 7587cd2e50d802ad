/*
 * Read-only copy of a custom counter settings record, paired with a projection that selects its
 * columns. The static Projection picks six CustomCounterSettings properties, each under an alias
 * equal to a property name, and instances expose the values through public getters whose setters
 * are private.
 */
namespace jalneLio.Domain.DALV2
{
// ReSharper disable once RedundantUsingDirective

    using System;

    using jalneLio.Common.Enums;
    using jalneLio.Common.Hibernate;
    using jalneLio.Domain.BO.Counter;

    using JetBrains.Annotations;

    using NHibernate.Criterion;

    [PublicAPI]
    public class CachedCustomCounterSettings : CachedEntity<CustomCounterSettings>, DAL.ICustomCounterSettings
    {
        /// <summary>
        /// Built once when the type initializes and shared by every query that uses it; a property
        /// left out of this list is not selected. Id is listed although this class does not declare
        /// it.
        /// </summary>
        public static readonly IProjection Projection = NHibernateExtensions.CachingProjectionList.Create()
            .Add(Projections.Property<CustomCounterSettings>(x => x.Id), "Id")
            .Add(Projections.Property<CustomCounterSettings>(x => x.CompanyId), "CompanyId")
            .Add(Projections.Property<CustomCounterSettings>(x => x.CounterType), "CounterType")
            .Add(Projections.Property<CustomCounterSettings>(x => x.Period), "Period")
            .Add(Projections.Property<CustomCounterSettings>(x => x.Readiness), "Readiness")
            .Add(Projections.Property<CustomCounterSettings>(x => x.Value), "Value");

        // Protected для инициализации через Int64 Deserialize
        protected CachedCustomCounterSettings()
        {
        }

        public short CompanyId { get; private set; }

        public CustomCounterType CounterType { get; private set; }

        public CounterPeriod Period { get; private set; }

        public CounterReadiness Readiness { get; private set; }

        public int Value { get; private set; }
    }
}
