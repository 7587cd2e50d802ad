/*
 * Gets the single stored exchange state of a requested type, creating it when it does not exist,
 * and clears stale failure marks on update. A new two-way state starts with both exported and
 * imported revisions at -1, and a new one-way state with only the imported revision at -1.
 * GetOrCreateExchangeState rejects subclasses of TwoWayExchangeState, so those are created through
 * the two-way method.
 */
using System;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using JetBrains.Annotations;
using NHibernate;

namespace Quarimex.Pos.Dal.Hibernate
{
	public class ExchangeStateRepository : Repository<ExchangeState>, IExchangeStateRepository
	{
		[NotNull]
		public T GetOrCreateTwoWayExchangeState<T>([NotNull] ISession session) where T : TwoWayExchangeState, new()
		{
			return session.GetOrCreateSingleton(() =>
			{
				var result = new T();
				result.ExportedRevision = -1L;
				result.ImportedRevision = -1L;
				return result;
			});
		}

		[NotNull]
		public T GetOrCreateExchangeState<T>([NotNull] ISession session) where T : ExchangeState, new()
		{
			if (typeof(T).IsSubclassOf(typeof(TwoWayExchangeState)))
			{
				throw new InvalidOperationException("Two way exchange state should be received via GetOrCreateTwoWayExchangeState");
			}
			return session.GetOrCreateSingleton(() =>
			{
				var result = new T();
				result.ImportedRevision = -1L;
				return result;
			});
		}

		public void Update([NotNull] ISession session, [NotNull] ExchangeState exchangeState)
		{
			// Only a strictly later exchange clears the failure, for example an exchange at 10:05
			// after a failure at 10:00. Equal times or a missing date leave both fields as they
			// are.
			if (exchangeState.LastExchangeDate != null && exchangeState.LastFailDate != null &&
				exchangeState.LastExchangeDate.Value > exchangeState.LastFailDate.Value)
			{
				//пришли новые данные - ошибочные записи уже не актуальны
				exchangeState.LastFailDate = null;
				exchangeState.IsProblemProcessingRequest = null;
			}
			base.Update(session, exchangeState);
		}
	}
}
