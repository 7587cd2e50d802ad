/*
 * Availability entry for one agent and POS pair. The two ids are fixed at construction, while
 * LastNotEndedOfflineState stays settable and defaults to null.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosForFrontAvailabilityState : BaseEntity
	{
		protected PosForFrontAvailabilityState()
		{ }

		public PosForFrontAvailabilityState(Guid agentId, Guid posId, DateTime? lastNotEndedOfflineState = null)
		{
			AgentId = agentId;
			PosId = posId;
			LastNotEndedOfflineState = lastNotEndedOfflineState;
		}

		public virtual Guid AgentId { get; protected set; }
		public virtual Guid PosId { get; protected set; }
		public virtual DateTime? LastNotEndedOfflineState { get; set; }
	}
}
