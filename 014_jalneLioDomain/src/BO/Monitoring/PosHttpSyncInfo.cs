/*
 * Plain data holder that flags whether the POS with this id uses HTTP sync.
 */
using System;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosHttpSyncInfo
	{
		public Guid PosId { get; set; }
		public bool UseHttpSync { get; set; }
	}
}
