/*
 * After the schema update, this removes old bonus program storage. It drops six tables when they
 * exist and drops seventeen Transaction columns. When Transaction still has dtype and
 * TransactionExchangeState exists, it also deletes transactions of ten listed discriminators
 * together with their exchange-state rows.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class OldBonusProgramClearTablesAndColumnsUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => "OldBonusProgramClearTablesAndColumnsUpgrade_v2";

        protected override void UpgradeAfterSchemaUpdated()
        {
            DropTableIfExists("BonusFactorSchedule");
            DropTableIfExists("BonusFactor");
            DropTableIfExists("GuestCategoryToBonusThresholdSettingsBinding");
            DropTableIfExists("BonusThresholdSettingsItem");
            DropTableIfExists("BonusThresholdSettings");
            DropTableIfExists("BonusSettings");
            DropColumn("Transaction", "Code");
            DropColumn("Transaction", "PaymentCode");
            DropColumn("Transaction", "PaymentSystem");
            DropColumn("Transaction", "ActivationType");
            DropColumn("Transaction", "Ratio");
            DropColumn("Transaction", "RequestId");
            DropColumn("Transaction", "RankReviewDateBefore");
            DropColumn("Transaction", "OrdersSumFromLastRankReviewBefore");
            DropColumn("Transaction", "CurrentOrdersSumBefore");
            DropColumn("Transaction", "RankNumberBefore");
            DropColumn("Transaction", "RankNameBefore");
            DropColumn("Transaction", "RankReviewDateAfter");
            DropColumn("Transaction", "OrdersSumFromLastRankReviewAfter");
            DropColumn("Transaction", "CurrentOrdersSumAfter");
            DropColumn("Transaction", "RankNumberAfter");
            DropColumn("Transaction", "RankNameAfter");
            DropColumn("Transaction", "LevelUpSum");

            // Ids are gathered once into #tranId. Exchange-state rows sharing those Ids are
            // deleted before the transactions themselves. The dtype check ensures the query's
            // filter column is present.
            if (ColumnExists("Transaction", "dtype") && TableExists("TransactionExchangeState"))
                CurrentSessionManager.ExecuteNativeUpdate(@"SELECT Id
INTO #tranId
FROM [Transaction]
WHERE dtype IN ('AddBonus', 'ResetAddBonus', 'RefundBonusPayment', 'CentralRefillBalance', 'CentralWriteoffBalance', 'ResetCentralRefillBalance', 'PayOrder', 'ChangeGuestBonusRankInfoTransaction', 'CancelAddBonus', 'RefillBonusBalanceFromApi');

DELETE tes
FROM TransactionExchangeState tes
INNER JOIN #tranId ON #tranId.Id = tes.Id;

DELETE t
FROM [Transaction] t
INNER JOIN #tranId ON #tranId.Id = t.Id");
        }
    }
}
