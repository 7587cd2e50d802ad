/*
 * Reduced view of POS server state with a check on whether the last sync exchange succeeded.
 */
using System;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosServerStateShort
	{
		public DateTime LastUpdateTime { get; set; }

		[Obsolete("Use LastSyncSuccessExchangeTime")]
		public DateTime? LastSyncExchangeTime { get; set; }

		public DateTime? LastSyncSuccessExchangeTime { get; set; }
		public DateTime? LastSyncErrorExchangeTime { get; set; }
		public string AssemblyVersion { get; set; }
		public string LastSyncErrorExchangeMessage { get; set; }

		/// <summary>
		/// Returns false when there is no success time, or when the error time is strictly later
		/// than it. For example, success at 10:05 with an error at 10:00 returns true, and an error
		/// at 10:10 returns false.
		/// </summary>
		public bool IsExchangeSuccessful(int checkIntervalMinutes, int lastSuccessMinutes)
		{
			if (!LastSyncSuccessExchangeTime.HasValue)
			{
				return false;
			}

			if (LastSyncErrorExchangeTime.HasValue && LastSyncErrorExchangeTime.Value > LastSyncSuccessExchangeTime.Value)
			{
				return false;
			}

			return true;
		}
	}
}
