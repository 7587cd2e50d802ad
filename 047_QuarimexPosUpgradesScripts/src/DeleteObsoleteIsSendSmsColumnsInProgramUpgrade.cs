namespace Quarimex.Pos.Upgrades.Scripts
{
    /// <summary>
    /// Its only step is dropping one column, so the data must already have been moved into
    /// WalletNotificationType.
    /// </summary>
    internal sealed class DeleteObsoleteIsSendSmsColumnsInProgramUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // AddWalletNotificationTypeToProgramUpgrade has moved IsSendSms into WalletNotificationType.
            DropColumn("Program", "IsSendSms");
        }
    }
}
