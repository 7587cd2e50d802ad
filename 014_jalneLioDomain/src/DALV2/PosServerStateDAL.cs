/*
 * Caches monitoring state records per POS server and finds a state by its POS ID with a linear
 * scan of the cache under a read lock.
 */
using System;
using System.Linq;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
	public class PosServerStateDAL : DAL<CachedPosServerState, PosServerState>
	{
		internal PosServerStateDAL(ISessionManager sessionManager, ICacheConsistencyManager<PosServerState, CachedPosServerState> consistencyManager)
			: base(sessionManager, Repositories.PosServerState, consistencyManager)
		{
		}

		/// <inheritdoc/>
		protected override void Reindex()
		{
			ReindexCustom();
		}
		/// <summary>
		/// Attempts to retrieve a <see cref="CachedPosServerState" /> instance by the provided id.
		/// </summary>
		public CachedPosServerState TryGetByPosId(Guid posId)
		{
			using (EnterReadMode())
			{
				// The scan visits every cached state. If several share a PosId, the first in
				// enumeration order wins, and null is returned when none match.
				return Cache.Values.FirstOrDefault(
					x => x.PosId == posId
				);
			}
		}
	}
}
