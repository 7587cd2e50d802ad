/*
 * Reads the highest Revision value stored for an entity type through an NHibernate max projection,
 * returning 0 when there is none.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Common.Hibernate.Helpers
{
    public static class RevisionHelper
    {
        private const string RevisionProperty = "Revision";

        public static long GetMaxRevision<T>(ISession session) where T : class, IRevision
        {
            IList result = session.CreateCriteria<T>().SetProjection( Projections.Max( RevisionProperty ) ).List();
            if (result == null)
            {
                return 0;
            }

            // The projection gives one row, which holds null on an empty table; OfType<long> drops
            // that null, so the result is 0.
            List<long> revisions = result.OfType<long>().ToList();

            return !revisions.Any() ? 0 : revisions.Max();
        }
    }
}
