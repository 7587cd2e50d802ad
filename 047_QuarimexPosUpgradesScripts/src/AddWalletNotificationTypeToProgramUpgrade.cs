/*
 * After the schema update, copies IsSendSms into Program.WalletNotificationType, giving 256 where
 * IsSendSms is 1 and 0 otherwise; it does nothing once IsSendSms no longer exists.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddWalletNotificationTypeToProgramUpgrade : AbstractUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            if (!ColumnExists("Program", "IsSendSms"))
            {
                return;
            }

            CurrentSessionManager.ExecuteNativeUpdate($@"UPDATE Program SET WalletNotificationType = CASE 
    WHEN IsSendSms = 1 THEN {256} 
    ELSE {0} 
    END");
        }
    }
}
