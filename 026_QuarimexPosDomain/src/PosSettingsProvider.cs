/*
 * Loads the single PosSettings record, with each call in its own transaction through the session
 * manager. GetPosSettings uses GetSingleton. TryGetPosSettings uses TryGetSingleton, which other
 * code in this module treats as returning null when no record exists.
 */
using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Hibernate;

namespace Quarimex.Pos.Domain
{
	public class PosSettingsProvider : IPosSettingsProvider
	{
		private readonly ISessionManager sessionManager;

		public PosSettingsProvider(ISessionManager sessionManager)
		{
			this.sessionManager = sessionManager;
		}

		public PosSettings GetPosSettings()
		{
			return sessionManager.CallTransacted(session =>
			{
				var settings = session.GetSingleton<PosSettings>();
				return settings;
			});
		}

		public PosSettings TryGetPosSettings()
		{
			return sessionManager.CallTransacted(session =>
			{
				var settings = session.TryGetSingleton<PosSettings>();
				return settings;
			});
		}
	}
}
