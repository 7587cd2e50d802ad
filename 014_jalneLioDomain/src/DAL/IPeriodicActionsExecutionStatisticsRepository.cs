/*
 * Data access for periodic-action execution statistics, looked up per company and execution hour;
 * each call uses the caller's NHibernate session.
 */
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using System;
using System.Collections.Generic;

namespace jalneLio.Domain.DAL
{
	public interface IPeriodicActionsExecutionStatisticsRepository : ICompanyLinkedEntityRepository<PeriodicActionsExecutionStatistics>
	{
		Dictionary<Guid, int> GetRanks(ISession session, DateTime executionHour);
		/// <summary>
		/// Try-pattern: the bool tells whether a record for that company and hour was found, and
		/// statistics holds it when true.
		/// </summary>
		bool TryGetByHour(ISession session, short companyId, DateTime executionHour, out PeriodicActionsExecutionStatistics statistics);
		void AddOrUpdate(ISession session, PeriodicActionsExecutionStatistics statistics);
	}
}
