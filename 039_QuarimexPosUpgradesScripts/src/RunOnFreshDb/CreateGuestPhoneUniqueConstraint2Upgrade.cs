/*
 * Also runs on fresh databases: drops both Guest phone indexes and recreates UNQ_Guest_Phone as
 * unique only among non-null phones of non-deleted guests.
 */
using System;

using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	internal sealed class CreateGuestPhoneUniqueConstraint2Upgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb
		{
			get { return true; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			// A null type becomes an empty string, so it counts as neither bit nor bool.
			string isDeletedType = (CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetColumnType(session, "Guest", "IsDeleted")) ?? string.Empty)
						.ToLowerInvariant();
			if(ColumnsExistAll("Guest", new[] { "Phone", "IsDeleted" }))
			{
				DropIndexSafe("IDX_Guest_Phone", "Guest");
				DropIndexSafe("UNQ_Guest_Phone", "Guest");
				// On SQLite this step is skipped; elsewhere IsDeleted becomes bit unless it is
				// already bit or bool.
				if(CurrentSessionManager.Dialect as NHibernate.Dialect.SQLiteDialect == null && isDeletedType != "bit" && isDeletedType != "bool")
				{
					ChangeColumn("Guest", "IsDeleted", "bit", true);
				}
				CreateIndexIncludeColumns("UNQ_Guest_Phone", "Guest", isUnique: true, columns: new[] { "Phone" }, include: null, filter: "Phone IS NOT NULL AND IsDeleted = 0");
			}
		}
	}
}
