/*
 * Adds queries keyed on an entity's Revision number to the generic repository: the highest
 * revision, the entities changed after a known revision, one entity's revision by Id, and where
 * the next batch ends after a (revision, last Id) position. GetMaxBatchRevisionAndLastId uses the
 * static projection list, which maps Id and Revision into RevisionAndLastId by alias, together
 * with an alias-to-bean transformer. A negative known revision falls back to the unfiltered query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Helpers;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using static jalneLio.Common.Hibernate.HibernateExtensions;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// Для сущностей, имеющих ревизию (свойство Revision)
	/// </summary>
	public class RevisionRepository<
		[MeansImplicitUse(ImplicitUseTargetFlags.WithMembers)]
		T> : Repository<T>, IRevisionRepository<T>
		where T: class, IRevisionEntity
	{
		/// <summary>
		/// Для проекции LastId - RevisionAndLastId; Revision - свойство Revision. Используются в GetMaxBatchRevisionAndLastId.
		/// </summary>
		private static readonly RevisionAndLastId RevisionAndLastIdModel = null;

		/// <summary>
		/// Id is read through a cast to IIdEntity&lt;Guid&gt;. Both aliases are taken from
		/// RevisionAndLastId's own properties, so AliasToBean can set them by name.
		/// </summary>
		private static readonly ProjectionList RevisionAndLastIdProjectionList = Projections.ProjectionList()
			.Add(
				Projections.Property<T>(t => ((IIdEntity<Guid>) t).Id)
					.WithAlias(() => RevisionAndLastIdModel.LastId)
			)
			.Add(
				Projections.Property<T>(t => t.Revision)
					.WithAlias(() => RevisionAndLastIdModel.Revision)
			);

		public long GetMaxRevision(ISession session)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			return RevisionHelper.GetMaxRevision<T>(session);
		}

		public RevisionAndLastId GetMaxBatchRevisionAndLastId(
			ISession session,
			RevisionAndLastId startingRevisionAndLastId,
			int batchSize = 1,
			Func<IQueryOver<T, T>, IQueryOver<T, T>> applyFilters = null)
		{
			// A zero batch size runs no query and returns a new instance with the start position's
			// values.
			if (batchSize == 0)
				return new RevisionAndLastId(startingRevisionAndLastId.Revision, startingRevisionAndLastId.LastId); //Clone

			var query = session
				.QueryOver<T>()
				.FilterByRevision(startingRevisionAndLastId.Revision, startingRevisionAndLastId.LastId);

			if (applyFilters != null)
				query = applyFilters(query);

			//Выбрать последнюю ревизию батча.
			//Запрашиваем две записи, начиная с последней записи батча: если их ревизии совпадают, то батч заканчивается
			// внутри ревизии и возвращается последняя запись батча (ревизия и Id);
			// иначе возвращаем ревизию последней записи батча и пустой LastId.
			IList<RevisionAndLastId> revisionAndLastIds = query
				.Select(RevisionAndLastIdProjectionList)
				.TransformUsing(Transformers.AliasToBean<RevisionAndLastId>())
				.OrderByRevisionAndId()
				.Skip(batchSize - 1)
				.Take(2)
				.List<RevisionAndLastId>();

			// With batchSize 3 and rows after the start ordered (5,a),(5,b),(6,c),(6,d), Skip(2)
			// yields (6,c),(6,d). Their revisions match, so (6,c) is returned and the batch ends
			// inside revision 6. If the second row were (7,d), the result would be (6,null),
			// meaning revision 6 is taken whole. One row means the batch reaches the last row. No
			// rows means fewer than batchSize rows follow the start.
			return revisionAndLastIds.Count switch
			{
				0 => throw new InvalidOperationException($"Last batch revision was not found for {startingRevisionAndLastId} and batch size = {batchSize}."),
				1 => new RevisionAndLastId(revisionAndLastIds[0].Revision, null),
				_ => revisionAndLastIds[0].Revision == revisionAndLastIds[1].Revision
					? revisionAndLastIds[0]
					: new RevisionAndLastId(revisionAndLastIds[0].Revision, null)
			};
		}

		public ICollection<T> GetByMaxKnownRevision(ISession session, long maxKnownRevision)
		{
			return GetByMaxKnownRevisionQuery(session, maxKnownRevision).List();
		}

		protected IQueryOver<T, T> GetByMaxKnownRevisionQuery(ISession session, long maxKnownRevision)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			// The filter is strictly greater, so a known revision of 0 returns revisions 1 and up;
			// any negative value returns every row.
			return maxKnownRevision >= 0
				? session.QueryOver<T>().Where(Restrictions.Gt(RevisionProperty, maxKnownRevision))
				: GetAllQuery(session);
		}

		public long GetRevisionById(ISession session, Guid id)
		{
			// SingleOrDefault yields 0 when no row has this id.
			return session.QueryOver<T>()
				.Where(Restrictions.Eq(IdProperty, id))
				.Select(RevisionProperty)
				.SingleOrDefault<long>();
		}

		protected IList<TResult> GetByMaxKnownRevisionWithProjections<TResult>(
			ISession session,
			long maxKnownRevision,
			IProjection selectProjection)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			var query = session.QueryOver<T>().Select(selectProjection);
			// Same revision rule as GetByMaxKnownRevisionQuery. The projection's aliases must
			// match TResult's property names for AliasToBean.
			if (maxKnownRevision >= 0)
				query = query.Where(Restrictions.Gt(RevisionProperty, maxKnownRevision));

			return query
				.TransformUsing(Transformers.AliasToBean<TResult>())
				.List<TResult>();
		}
	}
}
