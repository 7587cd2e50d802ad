/*
 * Extension methods for building NHibernate queries. They cover optional parameters and filters
 * that are skipped when their input is null, keyset-style batching over a (Revision, Id) position,
 * string matching that lowers both sides only when HibernateUtil reports Postgres, and turning
 * FilterElement lists into one AND or OR junction. Most QueryOver helpers come as an
 * IQueryOver/QueryOver pair with identical bodies, so a change to one should be mirrored in the
 * other. The revision filters select rows after a (revision, id) position, and
 * OrderByRevisionAndId sorts by that same pair, so together with TakeOptional they return the next
 * batch after the last row a caller saw.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Service.Contracts.Common;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Criterion.Lambda;
using NHibernate.Type;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace jalneLio.Common.Hibernate
{
	public static class HibernateExtensions
	{
		/// <summary>
		/// Built once and shared by every Id filter and ordering below; the lambda resolves to the
		/// property named Id on the query root, which is why callers constrain T1 to IEntity.
		/// </summary>
		private static readonly IProjection IdProperty = Projections.Property<BaseEntity>(x => x.Id);

		/// <summary>
		/// Shared Revision projection used by all revision filters and orderings, so predicates and
		/// sort keys always name the same column.
		/// </summary>
		private static readonly IProjection RevisionProperty = Projections.Property<IRevisionEntity>(e => e.Revision);

		public static IQuery SetDateTime(this IQuery query, string paramName, DateTime? value)
		{
			// A null value is still bound, but as a typed DateTime null through SetParameter, so
			// the parameter carries a type even without a value.
			if (value.HasValue)
			{
				return query.SetDateTime(paramName, value.Value);
			}
			return query.SetParameter(paramName, null, NHibernateUtil.DateTime);
		}

		/// <summary>
		/// Lets a conditional step stay inside a fluent chain; func is not called at all when
		/// condition is false.
		/// </summary>
		public static IQuery IfTrue(this IQuery query, bool condition, Func<IQuery, IQuery> func)
		{
			if (!condition)
			{
				return query;
			}
			return func(query);
		}

		/// <summary>
		/// Struct overload: func receives the unwrapped value, so it never has to deal with the
		/// nullable itself.
		/// </summary>
		public static IQuery IfNotNull<TParam>(this IQuery query, TParam? value, Func<IQuery, TParam, IQuery> func) where TParam : struct
		{
			if (!value.HasValue)
			{
				return query;
			}
			return func(query, value.Value);
		}

		/// <summary>
		/// Here func does not receive the value, only the query; for a non-nullable value type
		/// TParam the null check is always false and func always runs.
		/// </summary>
		public static IQuery IfNotNull<TParam>(this IQuery query, TParam value, Func<IQuery, IQuery> func)
		{
			if (value == null)
			{
				return query;
			}
			return func(query);
		}

		public static IQueryOver<T1, T2> FilterByValueIfNotNull<T1, T2>(this IQueryOver<T1, T2> query, IProjection projection, object value)
		{
			// A null value means "no filter", not "IS NULL"; to match null rows use the IsNull or
			// IsNotSet filter operators instead.
			if (value != null)
			{
				return query.Where(Restrictions.Eq(projection, value));
			}
			return query;
		}

		public static QueryOver<T1, T2> FilterByValueIfNotNull<T1, T2>(this QueryOver<T1, T2> query, IProjection projection, object value)
		{
			if (value != null)
			{
				return query.Where(Restrictions.Eq(projection, value));
			}
			return query;
		}

		/// <summary>
		/// A null, zero or negative batch size leaves the query without a row limit.
		/// </summary>
		public static IQueryOver<T1> TakeOptional<T1, T2>(this IQueryOver<T1, T2> query, int? batchSize)
		{
			// The lifted comparison is false for null, so batchSize.Value is read only when a
			// value is present.
			if (batchSize > 0)
			{
				return query.Take(batchSize.Value);
			}
			return query;
		}

		/// <summary>
		/// Take returns the single-type QueryOver&lt;T1&gt;, which is why this overload narrows its
		/// return type.
		/// </summary>
		public static QueryOver<T1> TakeOptional<T1, T2>(this QueryOver<T1, T2> query, int? batchSize)
		{
			if (batchSize > 0)
			{
				return query.Take(batchSize.Value);
			}
			return query;
		}

		/// <summary>
		/// Strictly greater: rows at exactly the given revision are excluded, so any unseen rows
		/// left in that revision are skipped.
		/// </summary>
		public static IQueryOver<T1, T2> FilterByRevision<T1, T2>(this IQueryOver<T1, T2> query, long revision) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			return query.Where(Restrictions.Gt(RevisionProperty, revision));
		}

		public static QueryOver<T1, T2> FilterByRevision<T1, T2>(this QueryOver<T1, T2> query, long revision) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			return query.Where(Restrictions.Gt(RevisionProperty, revision));
		}

		public static IQueryOver<T1, T2> FilterById<T1, T2>(this IQueryOver<T1, T2> query, Guid id) where T1 : IEntity where T2 : IEntity
		{
			return query.Where(Restrictions.Eq(IdProperty, id));
		}

		public static QueryOver<T1, T2> FilterById<T1, T2>(this QueryOver<T1, T2> query, Guid id) where T1 : IEntity where T2 : IEntity
		{
			return query.Where(Restrictions.Eq(IdProperty, id));
		}

		/// <summary>
		/// Null lastKnownId leaves the query unchanged. The Gt comparison uses the database's
		/// ordering of the id column, the same one OrderBy(IdProperty) uses, so the filter and the
		/// sort agree on what "after" means.
		/// </summary>
		public static IQueryOver<T1, T2> FilterByLastKnownId<T1, T2>(this IQueryOver<T1, T2> query, Guid? lastKnownId) where T1 : IEntity where T2 : IEntity
		{
			if (!lastKnownId.HasValue)
			{
				return query;
			}
			return query.Where(Restrictions.Gt(IdProperty, lastKnownId));
		}

		public static QueryOver<T1, T2> FilterByLastKnownId<T1, T2>(this QueryOver<T1, T2> query, Guid? lastKnownId) where T1 : IEntity where T2 : IEntity
		{
			if (!lastKnownId.HasValue)
			{
				return query;
			}
			return query.Where(Restrictions.Gt(IdProperty, lastKnownId));
		}

		/// <summary>
		/// Keyset predicate (Revision = r AND Id &gt; last) OR Revision &gt; r. Example: if the
		/// last row seen had revision 7 and id X, the next query returns the remaining revision-7
		/// rows with ids after X, then all rows of revision 8 and above.
		/// </summary>
		public static IQueryOver<T1, T2> FilterByRevision<T1, T2>(this IQueryOver<T1, T2> query, long revision, Guid? lastKnownId) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (!lastKnownId.HasValue)
			{
				// Without an id position the whole of revision r counts as seen, and only later
				// revisions match.
				return query.FilterByRevision(revision);
			}
			AbstractCriterion expression = Restrictions.Or(Restrictions.And(Restrictions.Eq(RevisionProperty, revision), Restrictions.Gt(IdProperty, lastKnownId)), Restrictions.Gt(RevisionProperty, revision));
			return query.Where(expression);
		}

		/// <summary>
		/// Unlike FilterByRevision, this never moves on to later revisions: with revision 7 it
		/// returns only revision-7 rows with ids after lastKnownId. With a null revision it filters
		/// by id alone, across all revisions.
		/// </summary>
		public static IQueryOver<T1, T2> FilterByRevisionAndIdStrict<T1, T2>(this IQueryOver<T1, T2> query, long? revision, Guid lastKnownId) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (revision.HasValue)
			{
				return query.Where(Restrictions.And(Restrictions.Eq(RevisionProperty, revision), Restrictions.Gt(IdProperty, lastKnownId)));
			}
			return query.Where(Restrictions.Gt(IdProperty, lastKnownId));
		}

		public static QueryOver<T1, T2> FilterByRevision<T1, T2>(this QueryOver<T1, T2> query, long revision, Guid? lastKnownId) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (!lastKnownId.HasValue)
			{
				return query.FilterByRevision(revision);
			}
			AbstractCriterion expression = Restrictions.Or(Restrictions.And(Restrictions.Eq(RevisionProperty, revision), Restrictions.Gt(IdProperty, lastKnownId)), Restrictions.Gt(RevisionProperty, revision));
			return query.Where(expression);
		}

		public static QueryOver<T1, T2> FilterByRevisionAndIdStrict<T1, T2>(this QueryOver<T1, T2> query, long? revision, Guid lastKnownId) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (revision.HasValue)
			{
				return query.Where(Restrictions.And(Restrictions.Eq(RevisionProperty, revision), Restrictions.Gt(IdProperty, lastKnownId)));
			}
			return query.Where(Restrictions.Gt(IdProperty, lastKnownId));
		}

		/// <summary>
		/// Null revision falls back to the id-only filter, and if lastKnownId is also null no
		/// filter is added at all.
		/// </summary>
		public static IQueryOver<T1, T2> FilterByRevision<T1, T2>(this IQueryOver<T1, T2> query, long? revision, Guid? lastKnownId) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (revision.HasValue)
			{
				return query.FilterByRevision(revision.Value, lastKnownId);
			}
			return query.FilterByLastKnownId(lastKnownId);
		}

		public static QueryOver<T1, T2> FilterByRevision<T1, T2>(this QueryOver<T1, T2> query, long? revision, Guid? lastKnownId) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (revision.HasValue)
			{
				return query.FilterByRevision(revision.Value, lastKnownId);
			}
			return query.FilterByLastKnownId(lastKnownId);
		}

		/// <summary>
		/// Revision ascending then Id ascending matches the order the keyset predicates assume;
		/// changing either direction would make consecutive batches skip or repeat rows.
		/// </summary>
		public static IQueryOver<T1, T2> OrderByRevisionAndId<T1, T2>(this IQueryOver<T1, T2> query) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			return query.OrderBy(RevisionProperty).Asc.ThenBy(IdProperty)
				.Asc;
		}

		public static QueryOver<T1, T2> OrderByRevisionAndId<T1, T2>(this QueryOver<T1, T2> query) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			return query.OrderBy(RevisionProperty).Asc.ThenBy(IdProperty)
				.Asc;
		}

		/// <summary>
		/// When useSortByRevision is false the order is by Id alone, which fits FilterByLastKnownId
		/// rather than the revision filters.
		/// </summary>
		public static IQueryOver<T1, T2> OrderByRevisionAndId<T1, T2>(this IQueryOver<T1, T2> query, bool useSortByRevision) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (!useSortByRevision)
			{
				return query.OrderBy(IdProperty).Asc;
			}
			return query.OrderByRevisionAndId();
		}

		public static QueryOver<T1, T2> OrderByRevisionAndId<T1, T2>(this QueryOver<T1, T2> query, bool useSortByRevision) where T1 : IRevisionEntity where T2 : IRevisionEntity
		{
			if (!useSortByRevision)
			{
				return query.OrderBy(IdProperty).Asc;
			}
			return query.OrderByRevisionAndId();
		}

		/// <summary>
		/// On Postgres this compares lower(column) with the lowercased value, e.g. "AbC" becomes
		/// lower(col) = 'abc'. Null, empty or whitespace-only values, and all other databases, use
		/// plain equality with the value unchanged.
		/// </summary>
		public static IQueryOver<T1, T2> FilterByCaseInsensitiveString<T1, T2>(this IQueryOver<T1, T2> query, IProjection entityPropertyProjection, string value)
		{
			if (string.IsNullOrWhiteSpace(value) || !HibernateUtil.IsPostgres())
			{
				return query.Where(Restrictions.Eq(entityPropertyProjection, value));
			}
			IProjection expression = Projections.SqlFunction("lower", NHibernateUtil.String, entityPropertyProjection);
			return query.Where(Restrictions.Eq(expression, value.ToLowerInvariant()));
		}

		public static QueryOver<T1, T2> FilterByCaseInsensitiveString<T1, T2>(this QueryOver<T1, T2> query, IProjection entityPropertyProjection, string value)
		{
			if (string.IsNullOrWhiteSpace(value) || !HibernateUtil.IsPostgres())
			{
				return query.Where(Restrictions.Eq(entityPropertyProjection, value));
			}
			IProjection expression = Projections.SqlFunction("lower", NHibernateUtil.String, entityPropertyProjection);
			return query.Where(Restrictions.Eq(expression, value.ToLowerInvariant()));
		}

		/// <summary>
		/// Lowers only the bound value on Postgres; the HQL text must apply lower to the column
		/// itself, for example via GetCaseInsensitiveStringProjectionByDb, or mixed-case rows will
		/// not match.
		/// </summary>
		public static IQuery SetLowerCaseIfNeeded(this IQuery query, string name, string value)
		{
			if (string.IsNullOrEmpty(value) || !HibernateUtil.IsPostgres())
			{
				return query.SetString(name, value);
			}
			return query.SetString(name, value.ToLowerInvariant());
		}

		/// <summary>
		/// Returns lower(projection) on Postgres and the projection unchanged elsewhere, pairing
		/// with the lowercased values produced by SetLowerCaseIfNeeded.
		/// </summary>
		public static IProjection GetCaseInsensitiveStringProjectionByDb(this IProjection propertyProjection)
		{
			if (!HibernateUtil.IsPostgres())
			{
				return propertyProjection;
			}
			return Projections.SqlFunction("lower", NHibernateUtil.String, propertyProjection);
		}

		public static IQueryOver<T> ApplyPaging<T>(this IQueryOver<T, T> query, int pageNumber, int pageSize)
		{
			// pageNumber is 1-based: page 3 with size 20 gives Skip(40).Take(20), and page 1 skips
			// nothing.
			return query.Skip((pageNumber - 1) * pageSize).Take(pageSize);
		}

		public static IQueryOver<T, T> ApplyFilters<T>(this IQueryOver<T, T> query, bool filtersAreOred, IProjection property, IEnumerable<FilterElement> filters, bool isStringProperty = false)
		{
			// All filters go into one junction, so they are either all ORed or all ANDed against
			// the same property; the junction is then added as a single Where clause.
			Junction junction = (filtersAreOred ? ((Junction)new Disjunction()) : ((Junction)new Conjunction()));
			foreach (FilterElement filter in filters)
			{
				junction.AddCriteria(property, filter, isStringProperty);
			}
			return query.Where(junction);
		}

		public static Junction AddCriteria(this Junction criteria, IProjection property, FilterElement filter, bool isStringProperty)
		{
			// Each case adds exactly one criterion to the junction and returns that junction, so
			// calls can be chained.
			switch (filter.Operator)
			{
				case FilterOperator.IsLessThan:
					return criteria.Add(Restrictions.Lt(property, filter.Value));
				case FilterOperator.IsLessThanOrEqualTo:
					return criteria.Add(Restrictions.Le(property, filter.Value));
				case FilterOperator.IsEqualTo:
					// For string properties, equality is a case-insensitive exact LIKE on every
					// database, not only on Postgres.
					if (!isStringProperty)
					{
						return criteria.Add(Restrictions.Eq(property, filter.Value));
					}
					return criteria.Add(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.Exact));
				case FilterOperator.IsNotEqualTo:
					// Rows with a NULL value are added explicitly, because a SQL NOT over a
					// comparison with NULL is not true and would drop them.
					if (isStringProperty)
					{
						return criteria.Add(Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.Exact))));
					}
					return criteria.Add(Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(Restrictions.Eq(property, filter.Value))));
				case FilterOperator.IsGreaterThanOrEqualTo:
					return criteria.Add(Restrictions.Ge(property, filter.Value));
				case FilterOperator.IsGreaterThan:
					return criteria.Add(Restrictions.Gt(property, filter.Value));
				// Case-insensitive only on Postgres; other databases use a plain LIKE with the
				// value as a prefix.
				case FilterOperator.StartsWith:
					if (HibernateUtil.IsPostgres())
					{
						return criteria.Add(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.Start));
					}
					return criteria.Add(Restrictions.Like(property, filter.Value?.ToString(), MatchMode.Start));
				case FilterOperator.EndsWith:
					if (HibernateUtil.IsPostgres())
					{
						return criteria.Add(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.End));
					}
					return criteria.Add(Restrictions.Like(property, filter.Value?.ToString(), MatchMode.End));
				case FilterOperator.Contains:
					if (HibernateUtil.IsPostgres())
					{
						return criteria.Add(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.Anywhere));
					}
					return criteria.Add(Restrictions.Like(property, filter.Value?.ToString(), MatchMode.Anywhere));
				case FilterOperator.IsContainedIn:
					// Accepts an object array or any ICollection; any other value type, including
					// null, throws an ArgumentException naming the operator.
					if (!(filter.Value is object[] array))
					{
						if (!(filter.Value is ICollection inCollection))
						{
							throw GetUnexpectedParameterTypeException(filter);
						}
						return criteria.Add(Restrictions.In(property, inCollection));
					}
					return criteria.Add(Restrictions.In(property, array));
				// DateIsNotEqual reuses Eq with nullable set, producing IS NULL OR NOT (property =
				// value); the other date operators apply their comparison directly.
				case FilterOperator.DateIsNotEqual:
					return AddNullableCriterion(criteria, Restrictions.Eq, property, filter, nullable: true);
				case FilterOperator.DateIsEqual:
					return AddNullableCriterion(criteria, Restrictions.Eq, property, filter, nullable: false);
				case FilterOperator.DateIsGreaterThanOrEqualTo:
					return AddNullableCriterion(criteria, Restrictions.Ge, property, filter, nullable: false);
				case FilterOperator.DateIsLessThan:
					return AddNullableCriterion(criteria, Restrictions.Lt, property, filter, nullable: false);
				case FilterOperator.IsNull:
					return criteria.Add(Restrictions.IsNull(property));
				// The Zero variant is the negation of the same HibernateUtil criterion, so both
				// depend on one definition.
				case FilterOperator.BitwiseMultiplyNotZero:
					return criteria.Add(GetBitwiseMultiplyCriterion(property, filter));
				case FilterOperator.BitwiseMultiplyZero:
					return criteria.Add(Restrictions.Not(GetBitwiseMultiplyCriterion(property, filter)));
				case FilterOperator.IsSet:
					return criteria.Add(Restrictions.IsNotNull(property));
				case FilterOperator.IsNotSet:
					return criteria.Add(Restrictions.IsNull(property));
				// These negated matches are always case-insensitive, whatever the database, and
				// like IsNotEqualTo they keep NULL rows.
				case FilterOperator.NotStartsWith:
					return criteria.Add(Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.Start))));
				case FilterOperator.NotContains:
					return criteria.Add(Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.Anywhere))));
				case FilterOperator.NotEndsWith:
					return criteria.Add(Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(Restrictions.InsensitiveLike(property, filter.Value?.ToString(), MatchMode.End))));
				default:
					// Any operator value without a case, including one added to FilterOperator
					// later, fails here instead of being silently ignored.
					throw new ArgumentOutOfRangeException("Operator", filter.Operator, $"Unexpected operator {filter.Operator}.");
			}
		}

		private static Junction AddNullableCriterion(Junction criteria, Func<IProjection, object, SimpleExpression> func, IProjection property, FilterElement filter, bool nullable)
		{
			object value = filter.Value;
			// Only DateTime or DateTimeOffset values are accepted; anything else, including null,
			// throws through GetUnexpectedParameterTypeException.
			if (value is DateTime || value is DateTimeOffset)
			{
				if (nullable)
				{
					// With nullable set, the comparison is negated and NULL rows are kept, giving
					// "not equal to this date or unset".
					return criteria.Add(Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(func(property, filter.Value))));
				}
				return criteria.Add(func(property, filter.Value));
			}
			throw GetUnexpectedParameterTypeException(filter);
		}

		private static ArgumentException GetUnexpectedParameterTypeException(FilterElement filter)
		{
			// The message shows the value's runtime type name, which is empty when the value is
			// null.
			return new ArgumentException($"Unexpected parameter type {filter.Value?.GetType().Name} for operator {filter.Operator}.", "Value");
		}

		private static ICriterion GetBitwiseMultiplyCriterion(IProjection property, FilterElement filter)
		{
			// HibernateUtil builds this criterion from a property name, so only a plain
			// PropertyProjection can be used here.
			if (!(property is PropertyProjection propertyProjection))
			{
				throw new ArgumentException("Unexpected property projection type " + property.GetType().Name + ".", "property");
			}
			if (filter.Value == null)
			{
				throw new ArgumentNullException("Value", $"Filter value is not defined for operator {filter.Operator}.");
			}
			long value;
			// A long is used directly; other values go through ToString and long.TryParse, so an
			// int 4 becomes 4, while "abc" throws an ArgumentException.
			if (filter.Value is long longValue)
			{
				value = longValue;
			}
			else if (!long.TryParse(filter.Value.ToString(), out value))
			{
				throw GetUnexpectedParameterTypeException(filter);
			}
			return HibernateUtil.GetBitwiseMultiplyCriterion(propertyProjection.PropertyName, value);
		}
	}
}
