/*
 * Builds one balance-reset operation for the guest's wallet when the balance is positive. The
 * operation takes the expiration period and reset hour from the settings, along with notification
 * and push parameters. When notification or push settings are missing, the shared DoNotSent
 * instances stand in.
 */
using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Действие обнуление счета гостя.
    /// </summary>
    public class ResetBalanceAction : BaseResetBalanceAction, ITimetableAction
    {
        public bool ChangesOrderSum
        {
            get { return false; }
        }

        /// <summary>
        /// Срок действия накопленных баллов (в днях).
        /// </summary>
        public int BonusExpirationPeriodInDays
        {
            get { return InternalSettings.CurrentSettings.BonusExpirationPeriodInDays; }
        }

        /// <summary>
        /// Час списания бонусов.
        /// </summary>
        public int? ProcessingHour
        {
            // The HourOfReset setter accepts only 0 to 23 and the property isn't nullable, so this
            // always has a value in that range.
            get { return InternalSettings.CurrentSettings.HourOfReset; }
        }

        /// <inheritdoc />
        public int? RetryPeriod
        {
            get { return InternalSettings.CurrentSettings.RetryPeriod; }
        }

        /// <summary> Вернуть набор операций для данного действия </summary>
        public IEnumerable<BaseOperation> GetOperations(IGuestExtendedNotificationsContext context, OperationFactory factory)
        {
            // Both the wallet id and the guest id are required; without either, no operation is
            // produced.
            if (factory.WalletId == null) return NoOperations;
            if (context.GuestId == null) return NoOperations;

            IPaymentBalanceInfo balanceInfo = context.GetBalanceInfo(context.GuestId, factory.WalletId.Value);
            // With no balance info, or a balance of zero or less, there is nothing to reset.
            if (balanceInfo == null || balanceInfo.Balance <= 0)
            {
                return NoOperations;
            }

            var settings = InternalSettings.CurrentSettings;

            var notifications = settings.Notifications ?? SendNotificationsSettings.DoNotSent;
            var push = settings.Push ?? SendWebHookSettings.DoNotSent;

            // The operation is built directly rather than through the factory, so the factory
            // contributes only the wallet id and the campaign info set below.
            var operation = new ResetBalanceOperation(
                settings.BonusExpirationPeriodInDays,
                settings.HourOfReset,
                factory.WalletId.Value,
                context.GuestId.Value,
                this.Id,
                notifications.UseCustomNotification,
                notifications.WalletNotificationType,
                notifications.Text,
                push.UseCustom,
                push.Text,
                push.SubscriptionId);

            operation.UpdateMarketingCampaignInfo(factory.CampaignInfo);

            return new[] { operation };
        }
    }
}
