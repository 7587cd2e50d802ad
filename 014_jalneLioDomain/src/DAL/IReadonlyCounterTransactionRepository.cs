/*
 * Read-only access to counter value change transactions: lists them for a recalculation, leaving
 * out the given delivery guests, and returns sums filtered by metric and sliIds from an optional
 * start date.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.DAL
{
	public interface IReadonlyCounterTransactionRepository : IReadonlyRepository<ChangeCounterValueTransaction>
	{
		IList<ChangeCounterValueTransactionInfo> GetByTypeAndDates(ISession session, RecalculationInfo recalcInfo, ICollection<Guid> excludedDeliveryGuests);

		IList<ChangeCounterValueTransactionSums> GetTransactionSums(
			ISession session,
			DateTimeOffset? dateFrom,
			ICollection<Guid> metricIds,
			ICollection<Guid> sliIds);
	}
}
