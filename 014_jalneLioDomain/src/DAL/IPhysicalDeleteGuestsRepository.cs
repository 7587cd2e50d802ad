/*
 * Scheduled physical deletion of the guests of an organization or network, in named stages, in the
 * way a DeleteGuestsMode selects, with a number of allowed failures.
 */
using System.Collections.Generic;
using NHibernate;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data.Guests;

namespace jalneLio.Domain.DAL
{
	public interface IPhysicalDeleteGuestsRepository
	{
		IList<string> GetStageNames();
		void ScheduledPhysicallyDeleteGuests(
			ISession session,
			OrganizationOrNetwork organizationOrNetwork,
			DeleteGuestsMode mode,
			int allowedFailsCount,
			ScheduledTaskExecutionInfo executionInfo);
	}
}
