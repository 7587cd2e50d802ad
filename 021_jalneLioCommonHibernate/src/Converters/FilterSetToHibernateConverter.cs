/*
 * Turns a client FilterSet of filters, sortings and paging into NHibernate criteria. A context
 * maps client field names to mapped properties and supplies aliases, extra criteria and orders.
 * CreateFilteredMultiCriteria builds a paged row query and an unpaged row-count query over the
 * same root and joins, both restricted by one shared conjunction, and returns them together as one
 * multi-criteria. GetCriterion converts each filter value to the mapped type and picks the
 * restriction for its operator. The extension methods apply the same sorting and paging rules to
 * IQueryOver queries.
 */
namespace jalneLio.Common.Hibernate.Converters {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using NHibernate;
	using NHibernate.Criterion;

	using jalneLio.Service.Contracts.Common;

	public static class FilterSetToHibernateConverter {
		public static IMultiCriteria CreateFilteredMultiCriteria<T>(ISession session, FilterSetToHibernateConverterContext context, FilterSet filterSet)
			where T : class {
			var criteria = session.CreateCriteria<T>();
			// The count query gets the same aliases and restrictions but no ordering or paging, so
			// TotalRows counts every matching row.
			var countCriteria = session.CreateCriteria<T>();

			countCriteria.SetProjection(
				Projections.ProjectionList().Add(Projections.RowCount(), "TotalRows"));


			foreach (var alias in context.Aliases) {
				criteria.CreateAlias(alias.Key, alias.Value.Name, alias.Value.JoinType);
				countCriteria.CreateAlias(alias.Key, alias.Value.Name, alias.Value.JoinType);
			}

			// The context's Criterions are ANDed with every client filter, and the same
			// conjunction instance is added to both queries.
			var conjunction = new Conjunction().Add(context.Criterions);

			AddAllFiltersToJunction(conjunction, filterSet, context.Mapping);

			criteria.Add(conjunction);
			countCriteria.Add(conjunction);

			// Context orders take precedence, and client sortings are then ignored. DefaultOrder
			// applies only when neither supplies any order.
			if (context.Orders.Any()) {
				foreach (var order in context.Orders) {
					criteria.AddOrder(order);
				}
			} else {
				foreach (var sorting in filterSet.Sortings) {
					var fieldName = GetFieldName(context.Mapping, sorting.Member);
					criteria.AddOrder(sorting.Ascending ? Order.Asc(fieldName) : Order.Desc(fieldName));
				}
			}
			if (!context.Orders.Any() && !filterSet.Sortings.Any() && context.DefaultOrder != null) {
				criteria.AddOrder(context.DefaultOrder);
			}

			// Page is 1-based, and values below 1 mean the first page. A PageSize of 0 or less
			// turns paging off. For example, Page 3 with PageSize 20 skips 40 rows and takes 20.
			var page = filterSet.Page > 0 ? filterSet.Page - 1 : 0;
			var pageSize = filterSet.PageSize > 0 ? filterSet.PageSize : 0;
			if (pageSize > 0)
				criteria
					.SetFirstResult(pageSize * page)
					.SetMaxResults(pageSize);

			return session.CreateMultiCriteria()
				.Add<T>(criteria)
				.Add(countCriteria);
		}

		public static void AddAllFiltersToJunction(Junction junction, FilterSet filterSet,
			IDictionary<string, HibernateMappingItem> map) {
			// Each filter name must be a key of map, otherwise ArgumentOutOfRangeException is
			// thrown. Whether filters are ANDed or ORed depends on the junction passed in.
			foreach (var filter in filterSet.Filters) {
				var mappingItem = GetMappingItem(map, filter.Name);
				junction.Add(filter.GetCriterion(mappingItem.Name, mappingItem.Type));
			}
		}

		/// <summary>
		/// Adds client sortings through the underlying criteria using mapped names, and an unmapped
		/// member throws.
		/// </summary>
		public static IQueryOver<T> ApplySorting<T>(this IQueryOver<T> query, FilterSet filterSet, Dictionary<string, HibernateMappingItem> map) {
			if(filterSet.Sortings.Any()) {
				foreach(var sorting in filterSet.Sortings) {
					query.UnderlyingCriteria.AddOrder(new Order(GetFieldName(map, sorting.Member), sorting.Ascending));
				}
			}
			return query;
		}
		/// <summary>
		/// Same paging rules as CreateFilteredMultiCriteria, applied through Skip and Take.
		/// </summary>
		public static IQueryOver<T> ApplyPaging<T>(this IQueryOver<T> query, FilterSet filterSet) {
			var page = filterSet.Page > 0 ? filterSet.Page - 1 : 0;
			var pageSize = filterSet.PageSize > 0 ? filterSet.PageSize : 0;
			if(pageSize > 0) {
				query.Skip(pageSize * page).Take(pageSize);
			}
			return query;
		}

		public static ICriterion GetCriterion(this FilterElement filter, string name, Type type = null) {
			Guid parsedGuid;
			object value;
			// Guid fields keep the parsed Guid, or the raw string when parsing fails. Other typed
			// fields go through Convert.ChangeType, which throws on values it cannot convert.
			// Untyped fields keep the value as given.
			if(type == typeof(Guid)) {
				value = Guid.TryParse(filter.Value?.ToString(), out parsedGuid) ? parsedGuid : filter.Value?.ToString();
			} else {
				value = type == null || filter.Value == null ? filter.Value : Convert.ChangeType(filter.Value, type);
			}

			// Only IsSet and IsNull accept a null value.
			if(value == null && filter.Operator != FilterOperator.IsSet && filter.Operator != FilterOperator.IsNull)
				throw new ArgumentNullException("Filter value for field '" + filter.Name + "' is null.");
			switch(filter.Operator) {
				case FilterOperator.IsLessThan:
					return Restrictions.Lt(name, value);
				case FilterOperator.IsLessThanOrEqualTo:
					return Restrictions.Le(name, value);
				case FilterOperator.IsEqualTo:
					// An unparsable Guid string can never equal a stored Guid. Equality therefore
					// becomes a check against null, and inequality compares with a freshly
					// generated Guid.
					if(type == typeof(Guid) && value is string)
						return Restrictions.Eq(name, null);
					return Restrictions.Eq(name, value);
				case FilterOperator.IsNotEqualTo:
					if(type == typeof(Guid) && value is string)
						return Restrictions.Not(Restrictions.Eq(name, Guid.NewGuid()));
					return Restrictions.Not(Restrictions.Eq(name, value));
				case FilterOperator.IsGreaterThanOrEqualTo:
					return Restrictions.Ge(name, value);
				case FilterOperator.IsGreaterThan:
					return Restrictions.Gt(name, value);
				case FilterOperator.StartsWith:
					return RestrictionStartsWith(name, type, value);
				case FilterOperator.EndsWith:
					return RestrictionEndsWith(name, type, value);
				case FilterOperator.Contains:
					return RestrictionContains(name, type, value);
				case FilterOperator.IsContainedIn:
					// The single value is wrapped in a one-element array.
					return Restrictions.In(name, new[] {value});
				case FilterOperator.DateIsNotEqual:
					// The date operators need the converted value to be a DateTime, so the mapping
					// must carry a DateTime type or the filter value must already be one.
					if(!(value is DateTime))
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.", name,
								FilterOperator.DateIsNotEqual));
					var equalsValue = (DateTime)value;
					// The value starts a one-day window, and "not equal" means before it or at
					// least one day later. The time part is kept, so a value at 10:00 spans to
					// 10:00 the next day.
					return Restrictions.Or(Restrictions.Lt(name, equalsValue), Restrictions.Ge(name, equalsValue.AddDays(1)));
				case FilterOperator.DateIsEqual:
					if(!(value is DateTime))
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.", name,
								FilterOperator.DateIsEqual));
					var notEqualsValue = (DateTime)value;
					// "Equal" means within [value, value plus one day).
					return Restrictions.And(Restrictions.Ge(name, notEqualsValue), Restrictions.Lt(name, notEqualsValue.AddDays(1)));
				case FilterOperator.DateIsLessThan:
					if(!(value is DateTime))
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.", name,
								FilterOperator.DateIsLessThan));
					var lessValue = (DateTime)value;
					return Restrictions.Lt(name, lessValue);
				case FilterOperator.DateIsGreaterThanOrEqualTo:
					if(!(value is DateTime))
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.", name,
								FilterOperator.DateIsGreaterThanOrEqualTo));
					var greaterValue = (DateTime)value;
					return Restrictions.Ge(name, greaterValue);
				case FilterOperator.IsSet:
					return Restrictions.IsNotNull(name);
				case FilterOperator.IsNull:
					return Restrictions.IsNull(name);
				case FilterOperator.NotStartsWith:
					return Restrictions.Not(RestrictionStartsWith(name, type, value));
				case FilterOperator.NotContains:
					return Restrictions.Not(RestrictionContains(name, type, value));
				case FilterOperator.NotEndsWith:
					return Restrictions.Not(RestrictionEndsWith(name, type, value));
				default:
					throw new ArgumentOutOfRangeException("Unsupported operation '" + filter.Operator.ToString() + "' applied to field '" + name + "'.");
			}
		}

		/// <summary>
		/// Both lookups throw ArgumentOutOfRangeException for a field absent from the mapping.
		/// </summary>
		private static string GetFieldName(IDictionary<string, HibernateMappingItem> map, string alias) {
			if(!map.ContainsKey(alias))
				throw new ArgumentOutOfRangeException("alias", "Field " + alias + " not found in mapping.");
			return map[alias].Name;
		}
		private static HibernateMappingItem GetMappingItem(IDictionary<string, HibernateMappingItem> map, string alias) {
			if(!map.ContainsKey(alias))
				throw new ArgumentOutOfRangeException("alias", "Field " + alias + " not found in mapping.");
			return map[alias];
		}

		/// <summary>
		/// Guid columns are cast to string so LIKE can apply, without IgnoreCase. Other columns use
		/// a case-insensitive LIKE on the value's string form.
		/// </summary>
		private static SimpleExpression RestrictionStartsWith(string name, Type type, object value) {
			if(type == typeof(Guid))
				return Restrictions.Like(Projections.Cast(
					NHibernateUtil.String, Projections.Property(name)), value.ToString(), MatchMode.Start);
			return Restrictions.Like(name, value.ToString(), MatchMode.Start).IgnoreCase();
		}
		private static SimpleExpression RestrictionContains(string name, Type type, object value) {
			if(type == typeof(Guid))
				return Restrictions.Like(Projections.Cast(
					NHibernateUtil.String, Projections.Property(name)), value.ToString(), MatchMode.Anywhere);
			return Restrictions.Like(name, value.ToString(), MatchMode.Anywhere).IgnoreCase();
		}
		private static SimpleExpression RestrictionEndsWith(string name, Type type, object value) {
			if(type == typeof(Guid))
				return Restrictions.Like(Projections.Cast(
					NHibernateUtil.String, Projections.Property(name)), value.ToString(), MatchMode.End);
			return Restrictions.Like(name, value.ToString(), MatchMode.End).IgnoreCase();
		}
	}
}
