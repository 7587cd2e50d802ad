/*
 * Reads the largest "Revision" value for an entity type through a criteria Max projection, giving
 * 0 when no value comes back.
 */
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
			var searchResult = session
				.CreateCriteria(typeof(T))
				.SetProjection(Projections.Max(RevisionProperty))
				.List();

			if (searchResult == null)
			{
				return 0L;
			}
			// On an empty table the projection yields a null entry, which OfType<long> drops, so
			// the result is 0.
			var result = searchResult.OfType<long>().ToList();

			return result.Any() ? result.Max() : 0L;
		}
	}
}
