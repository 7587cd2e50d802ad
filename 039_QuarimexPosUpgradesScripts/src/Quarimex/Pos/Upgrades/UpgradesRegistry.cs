/*
 * Gives the upgrade framework three fixed arrays of script instances: scripts to run at the start,
 * the main list, and scripts to run at the finish. All three are built once in the constructor.
 * The start array is empty and the finish array holds only the encryption script. The main list is
 * ordered, and several of its scripts touch the same tables. For example,
 * AddTransactionAutoIdUpgrade appears before FixChildTransactionsAutoIdUpgrade, which uses the
 * AutoId column. DeleteObsoleteSeriesColumnInCertificateUpgrade appears before
 * CreateIndexForCertificateSeriesUpgrade. So a new script must be placed with care relative to
 * scripts touching the same tables.
 */
using jalneLio.Common.DBManagement;
using NHibernate;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Domain.BO.Guest;
using Quarimex.Pos.Domain.BO.LoyaltyProgram;
using Quarimex.Pos.Domain.BO.LoyaltyProgram.Counters;
using Quarimex.Pos.Domain.BO.LoyaltyProgram.Wallets;
using Quarimex.Pos.Domain.BO.MarketingCampaign;
using Quarimex.Pos.Domain.BO.Order;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Upgrades.Scripts;
using Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb;

namespace Quarimex.Pos.Upgrades
{
  /// <summary>
  /// All three properties are assigned only in the constructor. The first is get-only and the other
  /// two have private setters, so the arrays are not replaced after construction.
  /// </summary>
  public sealed class UpgradesRegistry : IUpgradesRegistry
    {
        /// <summary>
        /// Never null: it holds the empty array, so iterating it runs nothing.
        /// </summary>
        public IUpgradeScript[] AlwaysRunnableAtStartUpgradeScripts { get; }

        /// <summary>
        /// Main list, given in the constructor. Some pairs appear in it, such as
        /// AddIsAnonymousToMarketingCampaignUpgrade and
        /// RemoveIsAnonymousToMarketingCampaignUpgrade, so removing or reordering one entry can
        /// change the result of another.
        /// </summary>
        public IUpgradeScript[] UpgradeScripts { get; private set; }
        public IUpgradeScript[] AlwaysRunnableAtFinishUpgradeScripts { get; private set; }

        public UpgradesRegistry()
        {
            // Array.Empty returns a shared cached zero-length instance instead of allocating a new
            // one.
            this.AlwaysRunnableAtStartUpgradeScripts = System.Array.Empty<IUpgradeScript>();

      // Все апгрейды должны быть идемпотентны
      this.UpgradeScripts = new IUpgradeScript[] {
        new DeleteAccumulatingDiscountsUpgrade(),
        new AddIsAnonymousToMarketingCampaignUpgrade(),
        new ResetOperationalImportedRevisionUpgrade(),
        new AddGuestCategoryIsDefaultForNewGuestsUpgrade(),
        new DropColumnBonusBalanceLastProcessedOrderDateUpgrade(),
        new DeleteSavedResultJsonUpgrade(),
        new DeleteOrderItemRefundedAmountUpgrade(),
        new SetOrderItemCollectionIdUpgrade(),
        new DeleteOrderProductLimitUpgrade(),
        new DeleteObsoletePosOrderDataColumnsUpgrade(),
        new PaymentActionChequeTextsUpgrade(),
        new RemoveIsAnonymousToMarketingCampaignUpgrade(),
        new GuestPhoneMainServerIdIndexesUpgrade(),
        new DeletePosOrderDataUpgrade(),
        new DeleteObsoleteLoyaltyProgramOrderStateColumnUpgrade(),
        new DecomposeOperationalExchangeStateUpgrade(),
        new DropGuestLastEditedByUserUpgrade(),
        new ResetSettingsImportedRevisionUpgrade(),
        new SetOrderLastModifiedHashNotNullUpgrade(),
        new DeleteObsoleteTransactionsdUpgrade(),
        new ResetCountersExchangeStateUpgrade(),
        new DropTableTransactionsUpgrade(),
        new PosSettingsSetRabbitMqDefaultPortUpgrade(),
        new DeleteAdditionalBonusActionUpgrade(),
        new OldBonusProgramClearTablesAndColumnsUpgrade(),
        new DeleteWalletProgramTypeUpgrade(),
        new ResetGuestCategoryBindingsExchangeStateUpgrade(),
        new SetMqProtocolAndMqPortForPosSettingsUpgrade(),
        new ResetUserWalletsExchangeStateUpgrade(),
        new MarkGuestPhoneAsNullableUpgrade(),
        new DeleteSeriesWithCouponsExchangeStateUpgrade(),
        new DeleteObsoleteResetBalanceActionUpgrade(),
        new DropLoyaltyProgramOrderStateUpgrade(),
        new MovePosOrderFromTableToLiteDbUpgrade(),
        new DropForeignKeyTransactionUnconfirmedOrderIdUpgrade(),
        new ResetGuestsImportedRevisionUpgrade(),
        new DecomposeGuestsCheckinModeToFlagsUpgrade(),
        new SetGuestCategoryBindingUniqueUpgrade(),
        new DeleteWalletNameUpgrade(),
        new ChangeTypeOfEncryptedColumnsIfNeededUpgrade(),
        new RemoveObsoleteFKsForPosOrderUpgrade(),
        new SkipInvalidTransactionsForAnonymousOrdersUpgrade(),
        new ResetOrdersExchangeStateUpgrade(),
        new CreateGuestPhoneUniqueConstraint2Upgrade(),
        new RemoveDuplicateChangeCategoryTransactionsUpgrade(),
        new FixGuestIsDeletedColumnUpgrade(),
        new ChangeLoyaltyCounterValuesColumnTypeUpgrade(),
        new RecreateGuestPhoneUniqueIndexUpgrade(),
        new GuestMainServerIdNotNullIndexUpgrade(),
        new CreateCertificateIndexUpgrade(),
        new DeleteResetNotClosedOrderTransactionsUpgrade(),
        new AddTransactionAutoIdUpgrade(),
        new DeleteObsoleteExchangeStateUpgrade(),
        new RestoreLostOrdersForNotExportedTransactionsUpgrade(),
        new ResetGuestLoyaltyCounterExchangeStateUpgrade(),
        new FixChildTransactionsAutoIdUpgrade(),
        new BackupDbIfEncryptionEnabledUpgrade(),
        new FixDuplicatedPosClientInfoUpgrade(),
        new ResetFirstOrderDateExchangeStateUpgrade(),
        new MoveCountersToAggregatedTablesUpgrade(),
        new FixRefillProductWalletTransactionsUpgrade(),
        new DeleteRefundOrderTransactionsUpgrade(),
        new DeleteObsoleteSeriesColumnInCertificateUpgrade(),
        new CreateIndexForCertificateSeriesUpgrade(),
        new CreateTransactionIndexesUpgrade(),
        new FixDirtyMagnetCardsUpgrade(),
        new ResetCertificatesImportedRevisionUpgrade(),
        new FillCertificatesMainServerIdUpgrade(),
        new ResetRefillProductWalletTransactionsSumToZeroUpgrade(),
        new FillGuestToPosLinksUpgrade(),
        new CreateIndexForTransactionExchangeStateRevisionUpgrade(),
        new RemoveCheckInModeFindFaceIdUpgrade(),
        new CreateIndexesForGuestCategoryMasksUpgrade(),
        new ExtendTransactionSmsTextUpgrade(),
      };

      // A separate array with a single entry. BackupDbIfEncryptionEnabledUpgrade is not part of
      // it; it sits in the main list, near the end.
      this.AlwaysRunnableAtFinishUpgradeScripts = new IUpgradeScript[] {
        new EncryptSensitiveDataIfNeededUpgrade(),
      };
    }
  }
}
