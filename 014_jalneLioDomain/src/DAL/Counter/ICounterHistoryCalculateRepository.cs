/*
 * Keeps per-company counter calculation history keyed by int: read it for a company, or update its
 * last-calculated time, calculation time and maximum revision.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;
using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
	public interface ICounterHistoryCalculateRepository : IRepository<CounterHistoryCalculate, int>
	{
		CounterHistoryCalculate TryGet(ISession session, Company company);

		void Update(ISession session, Company company, DateTimeOffset lastCalculate, DateTimeOffset whenCalculated, long maxRevision);
	}
}
