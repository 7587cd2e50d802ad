/*
 * Scheduled physical deletion of a company, run in named stages with a caller-set number of
 * allowed failures.
 */
using System.Collections.Generic;
using NHibernate;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
	public interface IPhysicalDeleteCompanyRepository
	{
		IList<string> GetStageNames();
		void ScheduledPhysicallyDeleteCompany(
			ISession session,
			Company company,
			string userName,
			int allowedFailsCount,
			ScheduledTaskExecutionInfo executionInfo);
	}
}
