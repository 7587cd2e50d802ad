/*
 * Turns a filter set (filters, sortings, page number and page size) into NHibernate criteria.
 * CreateFilteredMultiCriteria builds two criteria on the same entity: a paged, ordered data query
 * and a row-count query. Both share the context's aliases and one conjunction made of the
 * context's criterions plus the translated filters, and are bundled so they run together. Filter
 * names and sort members are looked up in the context's mapping dictionary, which gives the
 * property name and an optional CLR type for value conversion; unknown names throw. ApplySorting
 * and ApplyPaging apply the same sorting and paging rules to QueryOver queries.
 */
namespace jalneLio.Common.Hibernate.Converters
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Exceptions;
	using NHibernate;
	using NHibernate.Criterion;
	using Service.Contracts.Common;
	using Brarovo.Framework.Common;
	
	/// <summary>
	/// Конвертер фильтров.
	/// </summary>
	public static class FilterSetToHibernateConverter
	{
		/// <summary>
		/// Создает фильтрованный мульткритерий.
		/// </summary>
		/// <param name="session">Сессия.</param>
		/// <param name="context">Контекст.</param>
		/// <param name="filterSet">Набор фильтров.</param>
		/// <typeparam name="T">Тип объекта.</typeparam>
		public static IMultiCriteria CreateFilteredMultiCriteria<T>(ISession session,
			FilterSetToHibernateConverterContext context, FilterSet filterSet)
			where T : class
		{
			ICriteria dataCriteria = session.CreateCriteria<T>();
			// The count query gets only the RowCount projection, aliased TotalRows, and no
			// ordering or paging, so it counts every row that matches the filters, not just one
			// page.
			ICriteria countCriteria = session.CreateCriteria<T>();
			countCriteria.SetProjection(Projections.ProjectionList().Add(Projections.RowCount(), "TotalRows"));

			// Each alias is registered on both queries, so property paths such as "alias.Prop"
			// used in filters resolve the same way in the data and count queries.
			foreach (var alias in context.Aliases)
			{
				dataCriteria.CreateAlias(alias.Key, alias.Value.Name, alias.Value.JoinType);
				countCriteria.CreateAlias(alias.Key, alias.Value.Name, alias.Value.JoinType);
			}

			// The same junction instance goes into both queries, so any filter added to it applies
			// equally to data and count.
			var junction = new Conjunction().Add(context.Criterions);
			AddAllFiltersToJunction(junction, filterSet, context.Mapping);

			dataCriteria.Add(junction);
			countCriteria.Add(junction);

			// Explicit context orders take precedence, and while any exist the filter set's
			// sortings are ignored entirely.
			if (context.Orders.Any())
			{
				foreach (var order in context.Orders)
				{
					dataCriteria.AddOrder(order);
				}
			}
			else
			{
				foreach (var sorting in filterSet.Sortings)
				{
					var orderBy = GetFieldName(context.Mapping, sorting.Member);
					dataCriteria.AddOrder(sorting.Ascending ? Order.Asc(orderBy) : Order.Desc(orderBy));
				}
			}

			// The default order is used only when neither context orders nor filter-set sortings
			// supplied any ordering.
			if (!context.Orders.Any() && !filterSet.Sortings.Any() && context.DefaultOrder != null)
			{
				dataCriteria.AddOrder(context.DefaultOrder);
			}
			
			// Page is 1-based, and 0 or a negative page means the first page; for example Page 3
			// with PageSize 20 gives first result 40 and at most 20 rows. A PageSize of 0 or less
			// turns paging off and returns all matching rows.
			int page = filterSet.Page > 0 ? filterSet.Page - 1 : 0;
			int pageSize = filterSet.PageSize > 0 ? filterSet.PageSize : 0;

			if (pageSize > 0)
			{
				dataCriteria.SetFirstResult(pageSize * page).SetMaxResults(pageSize);
			}

			IMultiCriteria multiCriteria = session.CreateMultiCriteria();
			// IMultiCriteria returns results in the order added, so the data list comes first and
			// the count second.
			multiCriteria.Add<T>(dataCriteria);
			multiCriteria.Add(countCriteria);
			
			return multiCriteria;
		}
		/// <summary>
		/// Добавить все фильтры в критерий.
		/// </summary>
		/// <param name="junction">Критерий.</param>
		/// <param name="filterSet">Набор фильтров.</param>
		/// <param name="map">Коллекция мапинга.</param>
		public static void AddAllFiltersToJunction(Junction junction, FilterSet filterSet, IDictionary<string, HibernateMappingItem> map)
		{
			foreach (FilterElement filter in filterSet.Filters)
			{
				// An unknown filter name throws ArgumentOutOfRangeException from the lookup; every
				// filter is ANDed into the junction.
				HibernateMappingItem mapping = GetMappingItem(map, filter.Name);
				junction.Add(GetCriterion(filter, mapping.Name, mapping.Type));
			}
		}
		/// <summary>
		/// Применяет к запросу сортировку из набора фильтров.
		/// </summary>
		/// <param name="query">Запрос.</param>
		/// <param name="filterSet">Набор фильтров.</param>
		/// <param name="map">Коллекция мапинга.</param>
		/// <typeparam name="T">Любой тип.</typeparam>
		/// <returns>Возвращает отсортированный запрос.</returns>
		public static IQueryOver<T> ApplySorting<T>(this IQueryOver<T> query, FilterSet filterSet, Dictionary<string, HibernateMappingItem> map)
		{
			// Orders are appended after any already on the underlying criteria, and no default
			// order is applied when there are no sortings.
			if (filterSet.Sortings.Any())
			{
				foreach (var sorting in filterSet.Sortings)
				{
					query.UnderlyingCriteria.AddOrder(new Order(GetFieldName(map, sorting.Member), sorting.Ascending));
				}
			}
			return query;
		}
		/// <summary>
		/// Применяет к запросу пагинацию из набора фильтров.
		/// </summary>
		/// <param name="query">Запрос.</param>
		/// <param name="filterSet">Набор фильтров.</param>
		/// <typeparam name="T">Любой тип.</typeparam>
		/// <returns>Возвращает запрос с разбивкой на страницы.</returns>
		public static IQueryOver<T> ApplyPaging<T>(this IQueryOver<T> query, FilterSet filterSet)
		{
			// Same 1-based page arithmetic as the multi-criteria path, expressed through Skip and
			// Take.
			int page = filterSet.Page > 0 ? filterSet.Page - 1 : 0;
			int pageSize = filterSet.PageSize > 0 ? filterSet.PageSize : 0;
			if (pageSize > 0)
			{
				query.Skip(pageSize * page).Take(pageSize);
			}
			return query;
		}
		
		/// <summary>
		/// Выполняет получение критерии.
		/// </summary>
		/// <param name="filter">Фильтр.</param>
		/// <param name="name">Название.</param>
		/// <param name="type">Тип.</param>
		/// <exception cref="ArgumentOutOfRangeException">Выбрасывает ошибку, если конвертация не нашла нужного критерия.</exception>
		/// <returns>Возвращает критерию.</returns>
		public static ICriterion GetCriterion(this FilterElement filter, string name, Type type = null)
		{
			object value;
			// For Guid columns, a value that doesn't parse is kept as its string form instead of
			// throwing.
			if (type == typeof(Guid))
			{
				Guid guidValue;
				value = Guid.TryParse(filter.Value.ToString(), out guidValue) ? (object)guidValue : filter.Value.ToString();
			}
			else
			{
				// With no mapped type the raw value is used as is; otherwise Convert.ChangeType
				// converts it and throws if the value can't be converted.
				value = type == null ? filter.Value : Convert.ChangeType(filter.Value, type);
			}

			// Null values are rejected before any restriction is built.
			if (value == null)
			{	
				throw new ArgumentNullException("Filter value for field '" + filter.Name + "' is null.");
			}
			
			switch (filter.Operator)
			{
				case FilterOperator.Lowerthan:
				{
					return Restrictions.Lt(name, value);
				}
				case FilterOperator.Le:
				{
					return Restrictions.Le(name, value);
				}
				case FilterOperator.Eq:
				{
					if (type == typeof(Guid) && value is string)
					{
						return Restrictions.Eq(name, null);
					}
					return Restrictions.Eq(name, value);
				}
				case FilterOperator.Neq:
				{
					if (type == typeof(Guid) && value is string)
					{
						return Restrictions.Not(Restrictions.Eq(name, Guid.NewGuid()));
					}

					return Restrictions.Not(Restrictions.Eq(name, value));
				}
				case FilterOperator.Ge:
				{
					return Restrictions.Ge(name, value);
				}
				case FilterOperator.Greaterthan:
				{
					return Restrictions.Gt(name, value);
				}
				// Non-Guid matches are case-insensitive; a Guid column is cast to string in SQL
				// and matched against the text as given.
				case FilterOperator.StartsWith:
				{
					if (type != typeof(Guid))
					{
						return Restrictions.Like(name, value.ToString(), MatchMode.Start).IgnoreCase();
					}
					return Restrictions.Like(Projections.Cast(NHibernateUtil.String, Projections.Property(name)), value.ToString(), MatchMode.Start);
				}
				case FilterOperator.EndsWith:
				{
					if (type != typeof(Guid))
					{
						return Restrictions.Like(name, value.ToString(), MatchMode.End).IgnoreCase();
					}
					return Restrictions.Like(Projections.Cast(NHibernateUtil.String, Projections.Property(name)), value.ToString(), MatchMode.End);
				}
				case FilterOperator.Contains:
				{
					if (type != typeof(Guid))
					{
						return Restrictions.Like(name, value.ToString(), MatchMode.Anywhere).IgnoreCase();
					}
					return Restrictions.Like(Projections.Cast(NHibernateUtil.String, Projections.Property(name)), value.ToString(), MatchMode.Anywhere);
				}
				case FilterOperator.Inc:
				{
					return Restrictions.In(name, value.AsArray());
				}
				case FilterOperator.Equal:
				{
					if (!(value is DateTime))
					{
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.",
								name, FilterOperator.Equal));
					}
					var dateTimeValue = (DateTime)value;
					// Example: 2020-05-10 00:00 gives rows from the 10th up to, not including, the
					// 11th, which is that whole calendar day.
					return
						Restrictions.And(Restrictions.Ge(name, dateTimeValue), Restrictions.Lt(name, dateTimeValue.AddDays(1)));
				}
				// The complement of the Equal day range: rows before the day's start or from the
				// next day's start onward.
				case FilterOperator.Unequal:
				{
					if (!(value is DateTime))
					{
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.",
								name, FilterOperator.Unequal));
					}
					var dateTimeValue = (DateTime)value;
					return
						Restrictions.Or(Restrictions.Lt(name, dateTimeValue), Restrictions.Ge(name, dateTimeValue.AddDays(1)));
				}
				// Earlierthan is strict, while Laterthan uses Ge and so includes the exact given
				// moment.
				case FilterOperator.Earlierthan:
				{
					if (!(value is DateTime))
					{
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.",
								name, FilterOperator.Earlierthan));
					}
					return Restrictions.Lt(name, (DateTime)value);
				}
				case FilterOperator.Laterthan:
				{
					if (!(value is DateTime))
					{
						throw new ArgumentException(
							string.Format("Filter value must be DateTime for field '{0}' and operator '{1}'.",
								name, FilterOperator.Laterthan));
					}
					return Restrictions.Ge(name, (DateTime)value);
				}
				// Any operator not listed above throws ArgumentOutOfRangeException.
				default:
					throw new ArgumentOutOfRangeException("Unsupported operation '" + filter.Operator +
						"' applied to field '" + name + "'.");
			}
		}

		#region Private
		/// <summary>
		/// Получить название поля.
		/// </summary>
		/// <param name="map">Коллекция мапинга.</param>
		/// <param name="alias">Альяс.</param>
		/// <returns>Возвращает имя поля.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Выбрасывает ошибку, если поле не найдено.</exception>
		private static string GetFieldName(IDictionary<string, HibernateMappingItem> map, string alias)
		{
			// Only the mapped property name is used, for ordering, and the mapped type is ignored.
			if (!map.ContainsKey(alias))
			{
				throw new ArgumentOutOfRangeException("alias", "Field " + alias + " not found in mapping.");
			}
			return map[alias].Name;
		}
		
		/// <summary>
		/// Получить мапинг поля.
		/// </summary>
		/// <param name="map">Коллекция мапинга.</param>
		/// <param name="alias">Альяс.</param>
		/// <returns>Возвращает мапинг поля.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Выбрасывает ошибку, если поле не найдено.</exception>
		private static HibernateMappingItem GetMappingItem(IDictionary<string, HibernateMappingItem> map, string alias)
		{
			// Returns the whole mapping item, so callers also get the type used to convert filter
			// values.
			if (!map.ContainsKey(alias))
			{
				throw new ArgumentOutOfRangeException("alias", "Field " + alias + " not found in mapping.");
			}
			return map[alias];
		}
		#endregion
	}
}
