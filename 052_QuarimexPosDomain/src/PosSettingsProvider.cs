/*
 * Reads the PosSettings singleton from the database, each call inside its own transaction obtained
 * from the session manager.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using System;

namespace Quarimex.Pos.Domain
{
	public class PosSettingsProvider : IPosSettingsProvider, IBoundedPosSettingsProvider
	{
		private readonly ISessionManager sessionManager;

		public PosSettingsProvider(ISessionManager sessionManager)
		{
			this.sessionManager = sessionManager;
		}

		public PosSettings GetPosSettings()
		{
			// Uses GetSingleton, whereas TryGetPosSettings uses TryGetSingleton for the case where
			// the singleton may be absent.
			return sessionManager.CallTransacted(session => session.GetSingleton<PosSettings>());
		}

		public PosSettings TryGetPosSettings()
		{
			return sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>());
		}

		public PosSettings TryGetPosSettingsWithBoundedWait()
		{
			// The read runs inside a PosSettingsDatabaseWaitScope; Complete is called only after
			// ReadSettings returns, so if the read throws, the scope is disposed without being
			// completed.
			return sessionManager.CallTransacted(delegate(NHibernate.ISession session)
			{
				using (PosSettingsDatabaseWaitScope posSettingsDatabaseWaitScope = new PosSettingsDatabaseWaitScope(session))
				{
					PosSettings result = PosSettingsDatabaseWaitScope.ReadSettings(session);
					posSettingsDatabaseWaitScope.Complete();
					return result;
				}
			});
		}
	}
}
