/*
 * Rebuilds Guest's unique phone index as a filtered index over non-null phones of rows that are
 * not deleted. The older IDX and UNQ phone indexes are dropped first. Nothing happens unless both
 * Phone and IsDeleted exist.
 */
using NHibernate;
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	[UpgradeScript(IsSystem = false)]
	internal sealed class CreateGuestPhoneUniqueConstraint2Upgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb => true;

		protected override void UpgradeAfterSchemaUpdated()
		{
			// A column type that cannot be read becomes an empty string, which then counts as
			// neither bit nor bool.
			var columnType = (CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetColumnType(session, "Guest", "IsDeleted")) ?? string.Empty).ToLowerInvariant();

			var bEWasIndex = ColumnsExistAll("Guest", "Phone", "IsDeleted");
			if (bEWasIndex)
			{
				DropIndexSafe("IDX_Guest_Phone", "Guest");
				DropIndexSafe("UNQ_Guest_Phone", "Guest");
				// Outside SQLite, IsDeleted is converted to bit unless it already reports bit or
				// bool.
				if (!(CurrentSessionManager.Dialect is NHibernate.Dialect.SQLiteDialect) && (columnType != "bit" && columnType != "bool"))
				{
					ChangeColumn("Guest", "IsDeleted", "bit", true);
				}

				CreateIndexIncludeColumns("UNQ_Guest_Phone", "Guest", true, new[] { "Phone" }, null, "Phone IS NOT NULL AND IsDeleted = 0");
			}
		}
	}
}
