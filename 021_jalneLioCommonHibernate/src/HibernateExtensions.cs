using System;
using System.Linq.Expressions;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using NHibernate.Type;
using System.Data.SqlTypes;
using daldeZa.Common.Extensions;
using jalneLio.Common.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// Extensions for working with NHibernate sessions.
	/// </summary>
	public static class HibernateExtensions
	{
		#region private fields
		private static readonly IProjection IdProperty = Projections.Property<BaseEntity>(x => x.Id);
		private static readonly IProjection RevisionProperty = Projections.Property<IRevisionEntity>(e => e.Revision);
		#endregion

		/// <summary>
		/// Устанавливает конкретное значение параметру в запросе
		/// </summary>
		/// <param name="query">Текущий запрос</param>
		/// <param name="paramName">Имя параметра</param>
		/// <param name="value">Значение</param>
		public static IQuery SetDateTime(this IQuery query, string paramName, DateTime? value)
		{
			if (!value.HasValue)
			{
				// A null parameter still needs an explicit DateTime type, because NHibernate
				// cannot infer the type from null.
				query.SetParameter(paramName, null, NHibernateUtil.DateTime);
			}
			else
			{
				query.SetDateTime(paramName, value.Value);
			}
			return query;
		}
		
		/// <summary>
		/// Вызывается func над IQuery, если condition = true (name taken from Scala)
		/// </summary>
		public static IQuery IfTrue(this IQuery query, bool condition, Func<IQuery, IQuery> func)
		{
			return condition ? func(query) : query;
		}

		/// <summary>
		/// Фильтрует запрос по указанному свойству (невалидные условия игнорируются)
		/// </summary>
		/// <typeparam name="T1">Тип сущности в запросе</typeparam>
		/// <typeparam name="T2">Тип сущности в запросе</typeparam>
		/// <param name="query">Текущий запрос</param>
		/// <param name="projection">Получение свойства сущности</param>
		/// <param name="value">Значание, по которому фильтровать</param>
		public static IQueryOver<T1, T2> FilterByValueIfNotNull<T1, T2>(this IQueryOver<T1, T2> query,
			IProjection projection, object value)
		{
			// Only null skips the filter; empty strings, zero and Guid.Empty are still compared.
			return value == null ? query : query.Where(Restrictions.Eq(projection, value));
		}

		/// <summary>
		/// Если размер батча >0, то применяет TAKE и возвращает запрос
		/// (иначе возвращает запрос без изменений)
		/// </summary>
		public static IQueryOver<T1> TakeOptional<T1, T2>(this IQueryOver<T1, T2> query, int? batchSize)
		{
			return batchSize > 0 ? query.Take(batchSize.Value) : query;
		}

		/// <summary>
		/// Фильтрует запрос по указанной ревьизии
		/// </summary>
		/// <typeparam name="T1">Тип сущности в запросе</typeparam>
		/// <typeparam name="T2">Тип сущности в запросе</typeparam>
		/// <param name="query">Текущий запрос</param>
		/// <param name="revision">Номер ревьизии</param>
		/// <returns></returns>
		public static IQueryOver<T1, T2> FilterByRevision<T1, T2>(this IQueryOver<T1, T2> query, long revision)
			where T1 : IRevisionEntity
			where T2 : IRevisionEntity
		{
			// Strictly greater, so rows at exactly the given revision are excluded.
			return query.Where(Restrictions.Gt(RevisionProperty, revision));
		}

		/// <summary>
		/// Фильтрует запрос по указанной ревьизии и id последней объекта
		/// </summary>
		/// <typeparam name="T1">Тип сущности в запросе</typeparam>
		/// <typeparam name="T2">Тип сущности в запросе</typeparam>
		/// <param name="query">Текущий запрос</param>
		/// <param name="revision">Номер ревьизии</param>
		/// <param name="lastKnownId">id последней полученной сущности</param>
		/// <returns></returns>
		public static IQueryOver<T1, T2> FilterByRevision<T1, T2>(this IQueryOver<T1, T2> query, long revision,
			Guid? lastKnownId)
			where T1 : IRevisionEntity
			where T2 : IRevisionEntity
		{
			if (!lastKnownId.HasValue)
			{
				return FilterByRevision(query, revision);
			}
			// Keyset paging: (Revision = r AND Id > lastId) OR Revision > r. For example, after a
			// page ending at (5, G) the next page starts after G within revision 5. This relies on
			// OrderByRevisionAndId giving the same ordering.
			var criterion = Restrictions.Or(Restrictions.And(Restrictions.Eq(RevisionProperty, revision),
				Restrictions.Gt(IdProperty, lastKnownId.Value)), Restrictions.Gt(RevisionProperty, revision));
			return query.Where(criterion);
		}

		/// <summary>
		/// Устанавливает сортировку запроса по ревизии и id
		/// </summary>
		/// <typeparam name="T1">Тип сущности в запросе</typeparam>
		/// <typeparam name="T2">Тип сущности в запросе</typeparam>
		/// <param name="query">Текущий запрос</param>
		public static IQueryOver<T1, T2> OrderByRevisionAndId<T1, T2>(this IQueryOver<T1, T2> query)
			where T1 : IRevisionEntity
			where T2 : IRevisionEntity
		{
			// This ordering has to match the FilterByRevision criterion, or keyset paging will
			// skip rows or repeat them.
			return query.OrderBy(RevisionProperty)
				.Asc.ThenBy(IdProperty)
				.Asc;
		}

		public static IQueryOver<T1, T2> FilterByCaseInsensitiveString<T1, T2>(this IQueryOver<T1, T2> query, IProjection entityPropertyProjection, string value)
		{
			// Empty or whitespace values, and every non-Postgres database, use a plain equality on
			// the original value with no lowering.
			if(string.IsNullOrWhiteSpace(value) || !HibernateUtil.IsPostgres())
				return query.Where(Restrictions.Eq(entityPropertyProjection, value));

			var lowerProjection = Projections.SqlFunction("lower", NHibernateUtil.String, entityPropertyProjection);
			// Only the column is wrapped in lower(); the value is lowered on the client, so both
			// sides compare in lower case.
			return query.Where(Restrictions.Eq(lowerProjection, value.ToLowerInvariant()));
		}

		public static IQuery SetLowerCaseIfNeeded(this IQuery query, String name, String value)
		{
			// Only the value is lowered here, so the query text must apply lower() to the column
			// itself when running on Postgres.
			if(String.IsNullOrEmpty(value) || !HibernateUtil.IsPostgres())
				return query.SetString(name, value);

			return query.SetString(name, value.ToLowerInvariant());
		}

		public static IProjection GetCaseInsensitiveStringProjectionByDb(this IProjection propertyProjection)
		{
			if(!HibernateUtil.IsPostgres())
			{
				return propertyProjection;
			}

			var lowerProjection = Projections.SqlFunction("lower", NHibernateUtil.String, propertyProjection);

			return lowerProjection;
		}
	}
}
