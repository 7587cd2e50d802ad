/*
 * Adds a SetDateTime overload for nullable values: null binds an explicit NULL typed as DateTime,
 * otherwise the call goes to NHibernate's own SetDateTime, and the query is returned for chaining.
 */
using System;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate
{
    public static class HibernateExtensions
    {
        public static IQuery SetDateTime(this IQuery query, string paramName, DateTime? value)
        {
            if (!value.HasValue)
            {
                query.SetParameter(paramName, null, NHibernateUtil.DateTime);
            }
            else
            {
                query.SetDateTime(paramName, value.Value);
            }
            return query;
        }
    }
}
