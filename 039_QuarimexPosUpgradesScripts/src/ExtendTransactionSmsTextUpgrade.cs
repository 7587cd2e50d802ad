/*
 * Widens Transaction.SmsText to nvarchar(max) after the schema update. The table name is bracketed
 * because TRANSACTION is reserved in T-SQL.
 */
using Quarimex.Pos.Upgrades;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ExtendTransactionSmsTextUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated() {
            CurrentSessionManager.ExecuteNativeUpdate("ALTER TABLE [Transaction] ALTER COLUMN SmsText nvarchar(max);");
        }
    }
}
