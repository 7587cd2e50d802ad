/*
 * Helpers for raw SQL and QueryOver on NHibernate sessions. The SQL builders fill format strings
 * or clause fragments with pieces taken from HibernateUtil's SQL helper: TOP and LIMIT text and
 * the table name. On PostgreSQL they switch to a "WHERE Id IN (SELECT Id FROM …)" form. The other
 * helpers apply optional row limits or conditional changes to QueryOver, bind nullable parameters
 * with an explicit type, and map rows to beans by column alias. A ProjectionList subclass memoises
 * type and alias lookups until its list changes.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;
using System.Linq.Expressions;
using System.Text;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Impl;
using NHibernate.Transform;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate
{
	public static class NHibernateExtensions
	{
		#region CreateTopNNameSQLQuery

		/// <summary>
		/// sql is a string.Format template with a {0} slot, so any literal braces in it must be
		/// doubled. For "SELECT {0}Id FROM T" and batchSize 50, the result is "SELECT TOP(:topN) Id
		/// FROM T" with topN bound to 50. A null batchSize gives "SELECT Id FROM T".
		/// </summary>
		public static IQuery CreateTopNSQLQuery(this ISession session, string sql, int? batchSize)
		{
			return batchSize is null
				   ? session.CreateSQLQuery( string.Format( sql, string.Empty ) )
				   : session.CreateSQLQuery( string.Format( sql, "TOP(:topN) " ) )
						 .SetInt32( name: "topN", val: batchSize.Value );
		}

		/// <summary>
		/// Рекомендуется использовать <see cref="CreateTopLimitSQLQuery"/>.
		/// </summary>
		public static IQuery CreateLimitNSQLQuery(this ISession session, string sql, int? batchSize)
		{
			// The {0} slot receives " LIMIT :limitN", leading space included, so it normally sits
			// at the very end of the template. A null batchSize empties the slot and binds
			// nothing.
			return batchSize is null
				   ? session.CreateSQLQuery( string.Format( sql, string.Empty ) )
				   : session.CreateSQLQuery( string.Format( sql, " LIMIT :limitN" ) )
						 .SetInt32( name: "limitN", val: batchSize.Value );
		}

		/// <summary>
		/// The template needs two slots: {0} for the TOP piece and {1} for the LIMIT piece, both
		/// produced by the dialect helper. When batchSize is null, both slots are emptied and no
		/// parameter is bound.
		/// </summary>
		public static IQuery CreateTopLimitSQLQuery(this ISession session, string sql, int? batchSize)
		{
			if ( batchSize is null )
			{
				return session.CreateSQLQuery( string.Format( sql, string.Empty, string.Empty ) );
			}

			var helper = HibernateUtil.GetSqlQueryHelper();
			// Both pieces refer to the same :topLimitN name, so one SetInt32 binds the value
			// whichever of the two the dialect actually emits.
			var top = helper.GetTop( topCountParameterName: ":topLimitN" );
			var limit = helper.GetLimit( limitCountParameterName: ":topLimitN" );
			return session.CreateSQLQuery( string.Format( sql, top, limit ) )
						  .SetInt32( name: "topLimitN", val: batchSize.Value );
		}

		#endregion

		#region BatchDeleteN

		/// <summary>
		/// Checks run before any SQL is built. A blank or whitespace-only table or condition raises
		/// ArgumentNullException, and a batchSize of zero or less raises
		/// ArgumentOutOfRangeException. The condition text is pasted in verbatim, so the caller
		/// must bind any parameters it references.
		/// </summary>
		public static IQuery CreateDeleteNRowsSqlQuery(this ISession session, string tableName, string whereClauseContent,
		                                               int batchSize)
		{
			if ( string.IsNullOrWhiteSpace( tableName ) ) throw new ArgumentNullException( paramName: nameof( tableName ) );

			if ( string.IsNullOrWhiteSpace( whereClauseContent ) )
				throw new ArgumentNullException( paramName: nameof( whereClauseContent ) );

			if ( batchSize <= 0 )
				throw new ArgumentOutOfRangeException( paramName: nameof( batchSize ), actualValue: batchSize,
				                                       message: "Batch size should be greater than zero." );

			var helper = HibernateUtil.GetSqlQueryHelper();
			var safeTableName = helper.GetSqlTableName( tableName: tableName );
			// Every dialect shares the start "DELETE <top> FROM <table>". The branch below decides
			// how the condition and the row limit are attached.
			var sb = new StringBuilder().Append( value: "DELETE " ).Append( helper.GetTop( batchSize: batchSize ) ).Append( value: " " )
										.Append( value: "FROM " ).Append( value: safeTableName ).AppendLine( value: " " );

			// Local function shared by both branches. It captures sb, the condition, the helper
			// and batchSize, and writes "WHERE (<condition>) <limit>".
			StringBuilder AppendWhereBlock()
			{
				return sb.Append( value: "WHERE (" ).Append( whereClauseContent ).Append( value: ") " )
						 .Append( helper.GetLimit( batchSize: batchSize ) );
			}

			// Для postgres предыдущий вариант с синтаксисом DELETE TOP не подходит, т.к. этот диалект не поддерживает использование LIMIT в этой конструкции. Для него запрос вида DELETE FROM Table LIMIT 100 не валиден
			if ( HibernateUtil.IsPostgres( session ) )
			{
				// On PostgreSQL the limit goes inside a subquery on Id: DELETE … FROM t WHERE Id
				// IN (SELECT Id FROM t WHERE (cond) <limit>). The table must therefore have an Id
				// column.
				sb.Append( value: "WHERE Id IN (SELECT Id FROM " )
				  .Append( safeTableName )
				  .Append( value: " " );
				AppendWhereBlock().AppendLine( value: ");" );
			}
			else
			{
				// On other dialects the table is named again as a second FROM source, giving
				// DELETE <top> FROM t FROM t WHERE (cond) <limit>;.
				sb.Append( value: "FROM " ).Append( safeTableName ).AppendLine( value: " " );
				AppendWhereBlock().AppendLine( value: ";" );
			}

			return session.CreateSQLQuery( sb.ToString() );
		}

		#endregion

		#region BatchUpdateN

		/// <summary>
		/// Validates its arguments the same way the delete builder does, with the SET fragment also
		/// required to be non-blank.
		/// </summary>
		public static IQuery CreateUpdateNRowsSqlQuery(this ISession session, string tableName, string setClauseContent,
		                                               string whereClauseContent, int batchSize)
		{
			if ( string.IsNullOrWhiteSpace( tableName ) ) throw new ArgumentNullException( paramName: nameof( tableName ) );

			if ( string.IsNullOrWhiteSpace( setClauseContent ) )
				throw new ArgumentNullException( paramName: nameof( setClauseContent ) );

			if ( string.IsNullOrWhiteSpace( whereClauseContent ) )
				throw new ArgumentNullException( paramName: nameof( whereClauseContent ) );

			if ( batchSize <= 0 )
				throw new ArgumentOutOfRangeException( paramName: nameof( batchSize ), actualValue: batchSize,
				                                       message: "Batch size should be greater than zero." );

			var helper = HibernateUtil.GetSqlQueryHelper();
			var safeTableName = helper.GetSqlTableName( tableName: tableName );
			// Starts as "UPDATE <top> <table>" followed by "SET <set fragment>" on its own line.
			// The fragment is inserted verbatim.
			var sb = new StringBuilder().Append( value: "UPDATE " ).Append( helper.GetTop( batchSize: batchSize ) )
										.Append( value: " " ).Append( safeTableName ).AppendLine( value: " " ).Append( value: "SET " )
										.AppendLine( setClauseContent );

			StringBuilder AppendWhereBlock()
			{
				return sb.Append( value: "WHERE (" ).Append( whereClauseContent ).Append( value: ") " )
						 .Append( helper.GetLimit( batchSize: batchSize ) );
			}

			// Для postgres предыдущий вариант с синтаксисом UPDATE TOP не подходит, т.к. этот диалект не поддерживает использование LIMIT в этой конструкции. Для него запрос вида UPDATE Table LIMIT 100 не валиден
			if ( HibernateUtil.IsPostgres( session ) )
			{
				// On PostgreSQL the row limit is applied in a subquery on Id, because the update
				// form has no LIMIT clause there.
				sb.Append( value: "WHERE Id IN (SELECT Id FROM " )
				  .Append( safeTableName ).Append( value: " " );
				AppendWhereBlock().AppendLine( value: ");" );
			}
			else
			{
				// On other dialects this gives UPDATE <top> t SET … FROM t WHERE (cond) <limit>;.
				sb.Append( value: "FROM " ).Append( safeTableName ).AppendLine( value: " " );
				AppendWhereBlock().AppendLine( value: ";" );
			}

			return session.CreateSQLQuery( sb.ToString() );
		}

		#endregion

		#region Update

		/// <summary>
		/// Same as the batched update but without TOP or LIMIT, so every row that matches the
		/// condition is changed.
		/// </summary>
		public static IQuery CreateUpdateSqlQuery(this ISession session, string tableName, string setClauseContent,
		                                          string whereClauseContent)
		{
			if ( string.IsNullOrWhiteSpace( tableName ) ) throw new ArgumentNullException( paramName: nameof( tableName ) );

			if ( string.IsNullOrWhiteSpace( setClauseContent ) )
				throw new ArgumentNullException( paramName: nameof( setClauseContent ) );

			if ( string.IsNullOrWhiteSpace( whereClauseContent ) )
				throw new ArgumentNullException( paramName: nameof( whereClauseContent ) );

			var helper = HibernateUtil.GetSqlQueryHelper();
			var safeTableName = helper.GetSqlTableName( tableName: tableName );
			var sb = new StringBuilder().Append( value: "UPDATE " ).Append( safeTableName ).AppendLine( value: " " ).Append( value: "SET " )
										.AppendLine( setClauseContent );

			// Для postgres предыдущий вариант с синтаксисом UPDATE ... FROM не подходит, т.к. этот диалект не поддерживает его.
			// но на postgres он похоже и не нужен, хватит и просто Where
			// https://postgrespro.ru/docs/postgresql/13/sql-update
			// However, it is invalid to join the target table in FROM unless you do not intend a self-join
			if ( HibernateUtil.IsPostgres( session ) )
			{
				// On PostgreSQL the condition sits inside "WHERE Id IN (SELECT Id FROM t WHERE
				// (cond))". The closing "));" ends both the condition and the subquery.
				sb.Append( value: "WHERE Id IN (SELECT Id FROM " ).Append( safeTableName )
				  .Append( value: " " )
				  .Append( value: "WHERE (" )
				  .Append( whereClauseContent )
				  .AppendLine( value: "));" );
			}
			else
			{
				// On other dialects the table is repeated as the FROM source, giving UPDATE t SET
				// … FROM t WHERE (cond);.
				sb.Append( value: "FROM " ).Append( safeTableName ).AppendLine( value: " " );

				sb.Append( value: "WHERE (" ).Append( whereClauseContent )
				  .AppendLine( value: ");" );
			}

			return session.CreateSQLQuery( sb.ToString() );
		}

		#endregion

		#region IQueryOver extensions

		/// <summary>
		/// A null batchSize leaves the query unlimited, and any value is passed to Take as it is.
		/// </summary>
		public static IQueryOver<T> ApplyBatchSize<T>(this IQueryOver<T, T> query, int? batchSize)
		{
			return batchSize is not null ? query.Take( batchSize.Value ) : query;
		}

		public static QueryOver<T> ApplyBatchSize<T>(this QueryOver<T, T> query, int? batchSize)
		{
			return batchSize is not null ? query.Take( batchSize.Value ) : query;
		}

		/// <summary>
		/// The predicate is invoked exactly once, at the moment this method is called, not when the
		/// query later runs.
		/// </summary>
		public static IQueryOver<T, T> ApplyIfTrue<T>(this IQueryOver<T, T> query, Func<bool> predicate, Func<IQueryOver<T, T>, IQueryOver<T, T>> func)
		{
			return predicate() ? func( query ) : query;
		}

		public static QueryOver<T, T> ApplyIfTrue<T>(this QueryOver<T, T> query, Func<bool> predicate, Func<QueryOver<T, T>, QueryOver<T, T>> func)
		{
			return predicate() ? func( query ) : query;
		}

		public static IQueryOver<T, T> ApplyIfTrue<T>(this IQueryOver<T, T> query, bool needApply, Func<IQueryOver<T, T>, IQueryOver<T, T>> func)
		{
			return needApply ? func( query ) : query;
		}

		public static QueryOver<T, T> ApplyIfTrue<T>(this QueryOver<T, T> query, bool needApply, Func<QueryOver<T, T>, QueryOver<T, T>> func)
		{
			return needApply ? func( query ) : query;
		}

		/// <summary>
		/// A null func returns the query unchanged, so callers may pass an optional transformation
		/// without checking it first.
		/// </summary>
		public static IQueryOver<T, T> Apply<T>(this IQueryOver<T, T> query, Func<IQueryOver<T, T>, IQueryOver<T, T>> func)
		{
			return func is null ? query : func( query );
		}

		public static QueryOver<T, T> Apply<T>(this QueryOver<T, T> query, Func<QueryOver<T, T>, QueryOver<T, T>> func)
		{
			return func is null ? query : func( query );
		}

		#endregion

		#region IQuery extensions

		/// <summary>
		/// The explicit NHibernate type lets a null value be bound, since no type can be inferred
		/// from null itself.
		/// </summary>
		public static IQuery SetNullableGuid(this IQuery query, string name, Guid? val)
		{
			return query.SetParameter( name, val: val, NHibernateUtil.Guid );
		}

		public static IQuery SetNullableInt32(this IQuery query, string name, int? val)
		{
			return query.SetParameter( name, val: val, NHibernateUtil.Int32 );
		}

		public static IQuery SetNullableInt64(this IQuery query, string name, long? val)
		{
			return query.SetParameter( name, val: val, NHibernateUtil.Int64 );
		}

		#endregion

		#region ListTransformed

		/// <summary>
		/// AliasToBean fills a new T for each row by matching column aliases to T's properties.
		/// forReadOnly additionally marks the query read-only before listing.
		/// </summary>
		public static IList<T> ListTransformed<T>(this ISQLQuery query, bool forReadOnly = false)
		{
			var transformed = query.SetResultTransformer(Transformers.AliasToBean<T>());
			return forReadOnly ? transformed.SetReadOnly(true).List<T>() : transformed.List<T>();
		}

		public static IList<T> ListTransformed<T>(this IQuery query, bool forReadOnly = false)
		{
			query = query.SetResultTransformer(Transformers.AliasToBean<T>());
			return forReadOnly ? query.SetReadOnly(true).List<T>() : query.List<T>();
		}

		public static IList<TResult> ListTransformed<T, TResult>(this IQueryOver<T, T> query, bool forReadOnly = false)
		{
			query = query.TransformUsing(Transformers.AliasToBean<TResult>());
			return forReadOnly ? query.ReadOnly().List<TResult>() : query.List<TResult>();
		}

		/// <summary>
		/// The projection is applied first. Its aliases are the names that AliasToBean matches
		/// against TResult's properties.
		/// </summary>
		public static IList<TResult> ListTransformed<T, TResult>(this IQueryOver<T, T> query, IProjection selectProjection, bool forReadOnly = false)
		{
			return query.Select(selectProjection)
				.ListTransformed<T, TResult>(forReadOnly);
		}

		/// <summary>
		/// Because the class re-declares IProjection, calls made through that interface reach the
		/// caching "new" members below. Calls made through a ProjectionList reference still reach
		/// the base methods.
		/// </summary>
		public class CachingProjectionList : ProjectionList, IProjection
		{
			/// <summary>
			/// Null means not computed yet. It is set on the first GetTypes call and cleared by
			/// every Add.
			/// </summary>
			private NHibernate.Type.IType[] typesCache;

			/// <summary>
			/// Keyed by position alone, so later calls for the same position get the first result
			/// whatever criteria or criteriaQuery they pass.
			/// </summary>
			private readonly ConcurrentDictionary<int, string[]> columnPositionAliasesCache = new ConcurrentDictionary<int, string[]>();
			private readonly ConcurrentDictionary<string, string[]> columnAliasesCache = new ConcurrentDictionary<string, string[]>();
			private readonly ConcurrentDictionary<string, NHibernate.Type.IType[]> typesAliasCache = new ConcurrentDictionary<string, NHibernate.Type.IType[]>();

			/// <summary>
			/// Not public; instances are obtained through Create.
			/// </summary>
			protected internal CachingProjectionList()
			{
			}

			public static CachingProjectionList Create()
			{
				return new CachingProjectionList();
			}

			/// <summary>
			/// Each Add clears every cache so that later lookups are recomputed against the
			/// enlarged list. It returns this so calls can be chained.
			/// </summary>
			public new CachingProjectionList Add(IProjection proj)
			{
				base.Add(proj);
				ResetCaches();
				return this;
			}

			public new CachingProjectionList Add(IProjection projection, string alias)
			{
				base.Add(projection, alias);
				ResetCaches();
				return this;
			}

			public CachingProjectionList Add<T>(IProjection projection, Expression<Func<T>> alias)
			{
				// FindMemberExpression converts the lambda's member access into the alias string
				// that the base Add expects.
				base.Add(projection, ExpressionProcessor.FindMemberExpression(alias.Body));
				ResetCaches();
				return this;
			}

			public new NHibernate.Type.IType[] GetTypes(ICriteria criteria, ICriteriaQuery criteriaQuery)
			{
				return typesCache ??= base.GetTypes(criteria, criteriaQuery);
			}

			public new NHibernate.Type.IType[] GetTypes(string alias, ICriteria criteria, ICriteriaQuery criteriaQuery)
			{
				// Cached per alias. Under concurrent first calls, ConcurrentDictionary.GetOrAdd
				// may run the factory more than once but keeps a single stored value.
				return typesAliasCache.GetOrAdd(alias, ca => base.GetTypes(ca, criteria, criteriaQuery));
			}

			public new string[] GetColumnAliases(int position, ICriteria criteria, ICriteriaQuery criteriaQuery)
			{
				return columnPositionAliasesCache.GetOrAdd(position, p => base.GetColumnAliases(p, criteria, criteriaQuery));
			}

			public new string[] GetColumnAliases(string alias, int position, ICriteria criteria, ICriteriaQuery criteriaQuery)
			{
				// Keyed by alias only, so the position passed on later calls for that alias does
				// not affect the cached result.
				return columnAliasesCache.GetOrAdd(alias, ca => base.GetColumnAliases(ca, position, criteria, criteriaQuery));
			}

			private void ResetCaches()
			{
				typesCache = null;
				columnPositionAliasesCache.Clear();
				columnAliasesCache.Clear();
				typesAliasCache.Clear();
			}
		}

		#endregion
	}
}
