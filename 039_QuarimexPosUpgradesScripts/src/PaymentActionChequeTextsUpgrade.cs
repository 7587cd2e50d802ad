/*
 * Renames the quoted key ChequeTextCurrentBalance to ChequeText in Settings of every PaymentAction
 * row, and is skipped when Settings is absent.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class PaymentActionChequeTextsUpgrade : AbstractPosUpgradeScript
    {
        /// <summary>
        /// Doubled quotes in the verbatim string yield literal quotes, so only the whole quoted
        /// name matches, not a longer name that contains it.
        /// </summary>
        private const string UpgradeQuery = @"update MarketingCampaignAction set Settings = REPLACE(Settings, '""ChequeTextCurrentBalance""', '""ChequeText""') where TypeName = 'LoyaltyProgramEngine.Actions.PaymentAction' ";

        protected override void UpgradeAfterSchemaUpdated()
        {
            if (!ColumnExists("MarketingCampaignAction", "Settings"))
                return;

            CurrentSessionManager.ExecuteNativeUpdate(UpgradeQuery);
        }
    }
}
