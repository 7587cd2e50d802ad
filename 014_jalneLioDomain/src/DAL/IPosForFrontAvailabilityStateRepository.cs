/*
 * Reads and writes availability state looked up by POS and agent ids; AddOrUpdate takes the time
 * of the last offline state not yet ended, or null.
 */
using System;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;

namespace jalneLio.Domain.DAL
{
	public interface IPosForFrontAvailabilityStateRepository : IRepository<PosForFrontAvailabilityState>
	{
		PosForFrontAvailabilityState Get(ISession session, Guid posId, Guid agentId);

		void AddOrUpdate(ISession session, DateTime? lastNotEndedOfflineState, Guid agentId, Guid posId);
	}
}
