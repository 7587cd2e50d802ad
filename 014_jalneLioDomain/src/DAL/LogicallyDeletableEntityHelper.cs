/*
 * Adds NHibernate QueryOver extensions that restrict a query by the root entity's IsDeleted flag.
 * Both IncludeDeleted overloads add an IsDeleted = false restriction unless deleted rows are
 * requested, while FilterDeletedStrict matches the given flag exactly.
 */
using System.Linq.Expressions;
using jalneLio.Common.Domain.BO.DB;
using NHibernate.Criterion;

namespace jalneLio.Domain.DAL
{
    public static class LogicallyDeletableEntityHelper
    {
        /// <summary>
        /// Built once and reused by every method below, so each call only adds a restriction.
        /// </summary>
        private static readonly IProjection IsDeletedProperty =
            Projections.Property<ILogicallyDeletableReadonly>(e => e.IsDeleted);

        private static readonly object FalseObj = false;

        public static NHibernate.IQueryOver<T1, T2> IncludeDeleted<T1, T2>(this NHibernate.IQueryOver<T1, T2> query,
                                                                           bool includeDeleted)
            where T1 : ILogicallyDeletableReadonly
        {
            // With includeDeleted true the query is returned untouched, so deleted and live rows
            // both match.
            if (!includeDeleted)
                return query.Where(Restrictions.Eq(IsDeletedProperty, FalseObj));
            return query;
        }

        public static NHibernate.Criterion.QueryOver<T1, T2> IncludeDeleted<T1, T2>(
            this NHibernate.Criterion.QueryOver<T1, T2> query, bool includeDeleted) where T1 : ILogicallyDeletableReadonly
        {
            if (!includeDeleted)
                return query.Where(Restrictions.Eq(IsDeletedProperty, FalseObj));
            return query;
        }

        public static NHibernate.IQueryOver<T1, T2> FilterDeletedStrict<T1, T2>(this NHibernate.IQueryOver<T1, T2> query,
                                                                                bool isDeleted)
            where T1 : ILogicallyDeletableReadonly
        {
            // Unlike IncludeDeleted, this never leaves the query unfiltered: true yields only
            // deleted rows, false only live ones.
            return query.Where(Restrictions.Eq(IsDeletedProperty, isDeleted));
        }
    }
}
