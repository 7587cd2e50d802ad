/*
 * Lists the POS database upgrade scripts in three groups that an IUpgradesRegistry consumer reads:
 * a start group, the main ordered list and a finish group. Every array is built once in the
 * constructor and exposed through getter-only properties, so the groups are fixed for each
 * registry instance. The main list mixes scripts derived from AbstractPosUpgradeScript with ones
 * derived straight from AbstractUpgradeScript or AbstractUpgradeScriptWithBefore, all held as
 * IUpgradeScript. Properties such as RunOnFreshDb stay on each script for the consumer to read.
 */
using System;
using Quarimex.Pos.Upgrades.Scripts;
using Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb;
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades
{
    public sealed class UpgradesRegistry : IUpgradesRegistry
    {
        /// <summary>
        /// Set to an empty array rather than null, so callers can enumerate it without a null
        /// check.
        /// </summary>
        public IUpgradeScript[] AlwaysRunnableAtStartUpgradeScripts { get; }

        public IUpgradeScript[] UpgradeScripts { get; }

        public IUpgradeScript[] AlwaysRunnableAtFinishUpgradeScripts { get; }

        public UpgradesRegistry()
        {
            // Array.Empty returns a shared zero-length instance, so no allocation is made for the
            // empty start group.
            AlwaysRunnableAtStartUpgradeScripts = Array.Empty<IUpgradeScript>();
            // Keeps array order, which matters for scripts shown here if the list is run in
            // sequence. AddWalletNotificationTypeToProgramUpgrade returns early once
            // Program.IsSendSms is gone, so any script placed before it that removes that column
            // would turn it into a no-op. Likewise, AddIsAnonymousToMarketingCampaignUpgrade skips
            // its work when IsAnonymous already exists. Appending a new script at the end leaves
            // the relative order of existing entries untouched. Each entry is a separate instance
            // created here.
            UpgradeScripts = new IUpgradeScript[]
            {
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
                new SetRefillTypeAndResetRevisionUpgrade(),
                new AddWalletNotificationTypeToProgramUpgrade(),
                new CreateGuestSearchIndexesUpgrade(),
                new CreateRevisionIndexesUpgrade(),
                new DeleteObsoleteWelcomeBonusColumnsInProgramUpgrade(),
                new DeleteObsoleteIsSendSmsColumnsInProgramUpgrade(),
                new CreateCustomCounterSettingsPeriodUniqueConstraintUpgrade(),
                new ResetCardMasksExchangeStateUpgrade(),
                new AddIsActiveAndRevisionMarketingCampaignIndexUpgrade(),
                new AddExternalProgramsProgramIndexUpgrade(),
                new AllowRegistrationOnlyForCardMasksMatchingGuestsResetRevisionUpgrade(),
                new CreateCouponIsDeletedFilteredIndexUpgrade(),
                new AddIsStandaloneModeToOrganizationSettingsUpgrade(),
                new AddMqCredentialsSourceToPosSettingsUpgrade()
            };

            // Held apart from UpgradeScripts in its own property, so its two scripts are never
            // mixed into the ordered main list.
            AlwaysRunnableAtFinishUpgradeScripts = new IUpgradeScript[]
            {
                new EncryptSensitiveDataIfNeededUpgrade(),
                new ResetCloudMarkerWithoutDynamicLoginUpgrade()
            };
        }
    }
}
