/*
 * Moves PosSettings rows whose MQ credentials source is the cloud value back to the front value
 * when their login does not start with "pos_", ignoring case. Older schemas without the table or
 * its columns are skipped. Otherwise ResetMarkers runs in a transaction, and a nonzero count of
 * changed rows is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.DBManagement;
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetCloudMarkerWithoutDynamicLoginUpgrade : AbstractPosUpgradeScript
    {
        private const string TableName = "PosSettings";

        private const string LoginColumn = "MqLogin";

        private const string SourceColumn = "MqCredentialsSource";

		private const string DynamicLoginPrefix = "pos_";

		private const int FrontCredentialsSource = 1;

		private const int CloudCredentialsSource = 2;

        protected override void UpgradeAfterSchemaUpdated()
        {
            // The raw SQL below names PosSettings, MqLogin and MqCredentialsSource directly, so a
            // missing table or column ends the script quietly.
            if (!TableExists(TableName) || !ColumnsExistAll(TableName, LoginColumn, SourceColumn))
			{
				return;
			}

			var resetCount = CurrentSessionManager.CallTransacted(ResetMarkers);
			if (resetCount > 0)
			{
                Log.Info(string.Format("The marker of the cloud broker credentials is dropped for {0} POS setting(s): ", resetCount)
					+ "the credentials they hold are not the ones the cloud issues.");
			}
        }

		// считываем значения, перебираем их на C#, чтобы учесть null в MqLogin
        private static int ResetMarkers(ISession session)
		{
			var logins = session.CreateSQLQuery(@"SELECT MqLogin FROM PosSettings WHERE MqCredentialsSource = :source")
				.SetInt32("source", CloudCredentialsSource)
				.List<string>()
				.ToList();

			var resetCount = 0;
			foreach (var login in logins)
			{
				if (!IsDynamicLogin(login))
				{
                    // A null login needs its own IS NULL query because "= :login" never matches
                    // NULL. A duplicated login runs the update twice, but the second run matches 0
                    // rows because the first already moved the source off the cloud value, so the
                    // count stays correct.
                    var query = login != null
                        ? session.CreateSQLQuery(@"UPDATE PosSettings SET MqCredentialsSource = :front WHERE MqLogin = :login AND MqCredentialsSource = :source")
                            .SetString("login", login)
                        : session.CreateSQLQuery(@"UPDATE PosSettings SET MqCredentialsSource = :front WHERE MqLogin IS NULL AND MqCredentialsSource = :source");
                    resetCount += query
                        .SetInt32("front", FrontCredentialsSource)
                        .SetInt32("source", CloudCredentialsSource)
                        .ExecuteUpdate();
				}
			}
			return resetCount;
		}

		private static bool IsDynamicLogin(string login)
        {
            // Null is never dynamic, so rows with a null login are reset; for example, "POS_12"
            // stays cloud while "user1" is reset.
            return login != null && login.StartsWith(DynamicLoginPrefix, StringComparison.OrdinalIgnoreCase);
		}
    }
}
