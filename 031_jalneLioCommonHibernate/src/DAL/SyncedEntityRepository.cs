using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Criterion;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.Hibernate.DAL
{
	public class SyncedEntityRepository<
		[MeansImplicitUse(ImplicitUseTargetFlags.WithMembers)]
		T> : Repository<T>, ISyncedRevisionedRepository<T>
		where T: class, ISyncedRevisionEntity
	{
		/// <summary>
		/// Returns this POS's records, by LastModifiedHash, that the main server may not have yet.
		/// They are ordered by revision then Id so that paging with lastKnownId resumes exactly. A
		/// null count returns all matches.
		/// </summary>
		public IList<T> GetNotSentToMainEntities(
			ISession session,
			long revision,
			int posHash,
			Guid? lastKnownId,
			int? count)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			//NOTE: Важно, чтобы нельзя было пропустить ни одну сущность. Приавила формирования запроса:
			// - По последней измененной ревизии: Revision > @revision
			// - Неотправленные: disjunction из неотправленных записей, по лайферам их может быть несколько
			// - Сортировка по ревизии
			// Графически выглядит так, но отсутствует в реализации, т.к. слишком долго: Revision >= @revision && (disjunction || Id > @lastKnownId)

			//На случай, если последнее изменение на POS'е сохранилось в еще не отправленном батче, нужно взять все записи, с ревизией больше последней записанной на Main
			Junction disjunction = Restrictions.Disjunction()
				.Add(Restrictions.Gt(RevisionProperty, revision));
			// Derived repositories may add a criterion for unsent records. Null adds nothing to
			// the disjunction.
			var sendCriteria = EntitiesToSendDisjunctionCriteria;
			if (sendCriteria != null)
				disjunction.Add(sendCriteria); //не отправленные записи

			// Picks up records that share the last received revision but have a larger Id. Without
			// it, the rest of a batch split inside one revision would be skipped.
			if (lastKnownId != null)
				//учтем случай, когда в последнем батче несколько записей с ревизией превышающей уже полученную
				disjunction = disjunction.Add(Restrictions.And(
					Restrictions.Eq(RevisionProperty, revision),
					Restrictions.Gt(IdProperty, lastKnownId.Value)));

			var queryOver = CreateQueryOver(session)
				.Where(g => g.LastModifiedHash == posHash)
				.Where(disjunction);

			// Optional extra filter, ANDed so that it narrows every branch of the disjunction.
			var restrictExportToMainCriteria = RestrictExportToMainCriteria;
			if (restrictExportToMainCriteria != null)
				queryOver = queryOver.And(restrictExportToMainCriteria);

			queryOver = queryOver.OrderBy(g => g.Revision).Asc
				.ThenBy(g => g.Id).Asc;

			return count != null ? queryOver.Take(count.Value).ReadOnly().List() : queryOver.ReadOnly().List();
		}

		protected virtual AbstractCriterion EntitiesToSendDisjunctionCriteria => null;
		protected virtual AbstractCriterion RestrictExportToMainCriteria => null;

		public virtual IQueryOver<T, T> CreateQueryOver(ISession session)
		{
			return session.QueryOver<T>();
		}
	}
}
