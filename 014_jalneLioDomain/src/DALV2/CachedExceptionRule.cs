/*
 * Read-only copy of an exception rule record, together with the projection that selects it.
 * Projection names seven ExceptionRule properties: Id plus the six values declared here, each
 * aliased with its own property name. Consumers can only read these values because every setter is
 * private.
 */
namespace jalneLio.Domain.DALV2
{
// ReSharper disable once RedundantUsingDirective

    using System;

    using jalneLio.Common.Hibernate;
    using jalneLio.Domain.BO.Exceptions;

    using JetBrains.Annotations;

    using NHibernate.Criterion;

    [PublicAPI]
    public class CachedExceptionRule : CachedEntity<ExceptionRule>, DAL.IExceptionRule
    {
        /// <summary>
        /// Created once per type and reused by every query that uses it. Id is listed first and is
        /// not declared in this class; the other six aliases match the properties below. A property
        /// missing from this list is not selected.
        /// </summary>
        public static readonly IProjection Projection = NHibernateExtensions.CachingProjectionList.Create()
            .Add(Projections.Property<ExceptionRule>(x => x.Id), "Id")
            .Add(Projections.Property<ExceptionRule>(x => x.Code), "Code")
            .Add(Projections.Property<ExceptionRule>(x => x.MessagePattern), "MessagePattern")
            .Add(Projections.Property<ExceptionRule>(x => x.Priority), "Priority")
            .Add(Projections.Property<ExceptionRule>(x => x.RuleGroup), "RuleGroup")
            .Add(Projections.Property<ExceptionRule>(x => x.StackTracePattern), "StackTracePattern")
            .Add(Projections.Property<ExceptionRule>(x => x.TypePattern), "TypePattern");

        // Protected для инициализации через Int64 Deserialize
        protected CachedExceptionRule()
        {
        }

        public string Code { get; private set; }

        public string MessagePattern { get; private set; }

        public short Priority { get; private set; }

        public int RuleGroup { get; private set; }

        public string StackTracePattern { get; private set; }

        public string TypePattern { get; private set; }
    }
}
