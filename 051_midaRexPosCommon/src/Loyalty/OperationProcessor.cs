/*
 * Applies the side effects of loyalty engine operations to the database through one shared
 * NHibernate session. Each Process overload handles one operation type. It loads the guest and any
 * related entities through Repositories, changes stored state where the operation requires it, and
 * records a transaction. The transaction carries the order id, the terminal group (where one is
 * given) and the marketing campaign. The overloads keep no state between calls beyond the session.
 */
using System;
using System.Linq;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using SystemTime = jalneLio.Common.SystemTime;
using LoyaltyProgramEngine.Operations;
using NHibernate;

namespace midaRex.Pos.Common.Loyalty
{
    public class OperationProcessor
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(OperationProcessor));
        private readonly ISession session;

        public OperationProcessor(ISession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Returns with only a warning, and no refill, when the wallet is inactive. Otherwise it
        /// makes sure the guest has a usable user wallet, then refills it against the order and
        /// passes the notification and webhook settings along with the refill.
        /// </summary>
        public void Process(AddMoneyInWalletOperation operation, Guid orderId)
        {
            var guest = Repositories.Guest.GetById(session, operation.GuestId);
            var order = Repositories.Order.GetById(orderId);

            var wallet = Repositories.Wallet.GetById(session, operation.Wallet.Id);

            if (!wallet.IsActive)
            {
                Log.Warn($"Skip processing AddMoneyInWalletOperation for order={orderId}, because program wallet={wallet.Id} is not active.");
                return;
            }

            var userWallet = Repositories.UserWallet.GetOrCreateOrRestore(session, guest, wallet);

            var refillProductCount = GetRefillCount(operation, wallet);
            // The operation's Sum is either a product count or a money amount, never both. For a
            // Product program with Sum 3, the count is 3 and the balance sum is 0. For any other
            // program type, the count is null and the balance sum is the full Sum.
            var balanceSum = refillProductCount != null ? decimal.Zero : operation.Sum;

            Repositories.UserWallet.RefillFromOrder(session, userWallet, operation.MarketingCampaignId, balanceSum, refillProductCount, order,
                operation.WalletNotificationType, operation.WalletNotificationText, operation.SendCustomWebHook, operation.WebHookEndpointId);
        }

        /// <summary>
        /// Returns null unless the wallet's program is a Product program. For a Product program the
        /// Sum must be a whole number: 2.5 leaves a remainder of 0.5 and throws, while 3.0 converts
        /// to 3. decimal.ToInt32 throws OverflowException if the value is outside the int range.
        /// </summary>
        private static int? GetRefillCount(AddMoneyInWalletOperation operation, Wallet wallet)
        {
            int? refillProductCount = default;
            if (wallet.Program.ProgramType == ProgramType.Product)
            {
                if (operation.Sum % decimal.One != decimal.Zero)
                {
                    throw new InvalidOperationException(
                        $"Expected int value to refill product count, but was {operation.Sum}");
                }

                refillProductCount = decimal.ToInt32(operation.Sum);
            }

            return refillProductCount;
        }

        public void Process(SendWalletNotificationOperation operation, Guid orderId, Guid? terminalGroupId)
        {
            var guest = Repositories.Guest.GetById(session, operation.GuestId);

            // The notification expires at the current time plus the operation's TTL, and the
            // current time is also recorded as the creation moment.
            var transaction = new SendWalletNotificationTransaction(guest,
                operation.WalletNotificationType,
                operation.NotificationText,
                SystemTime.NowOffset.Add(operation.NotificationTtl),
                SystemTime.NowOffset,
                terminalGroupId)
            {
                OrderId = orderId,
                MarketingCampaignId = operation.MarketingCampaignId
            };
            Repositories.Transaction.Add(session, transaction);
        }

        public void Process(SendWebHookOperation operation, Guid orderId, Guid? terminalGroupId)
        {
            var guest = Repositories.Guest.GetById(session, operation.GuestId);

            var transaction = new SendPushTransaction(guest,
                operation.SubscriptionId,
                operation.NotificationText,
                SystemTime.NowOffset.Add(operation.NotificationTtl),
                SystemTime.NowOffset,
                terminalGroupId)
            {
                OrderId = orderId,
                MarketingCampaignId = operation.MarketingCampaignId
            };
            Repositories.Transaction.Add(session, transaction);
        }

        /// <summary>
        /// The counter is updated as read-modify-write. A stored value of 5 with Diff -2 becomes 3.
        /// The transaction records the Diff, not the new total.
        /// </summary>
        public void Process(ChangeCounterValueOperation operation, Guid orderId, Guid? terminalGroupId)
        {
            var guest = Repositories.Guest.GetById(session, operation.GuestId);
            var currentVal = Repositories.GuestLoyaltyCounterRepository.GetCounterValue(session, operation.GuestId, operation.CounterMetricId);
            Repositories.GuestLoyaltyCounterRepository.CreateOrUpdateCounterValue(session, operation.GuestId, operation.CounterMetricId, currentVal + operation.Diff);
            var transaction = new ChangeCounterValueTransaction(guest, orderId, operation.CounterMetricId, operation.Diff, SystemTime.NowOffset, terminalGroupId);
            Repositories.Transaction.Add(session, transaction);
        }

        public void Process(ChangeGuestCategoryOperation operation, Guid orderId, Guid? terminalGroupId)
        {
            var guest = Repositories.Guest.GetById(session, operation.GuestId);
            var category = Repositories.GuestCategory.GetById(session, operation.GuestCategoryId);
            Transaction transaction;
            // Add and Remove return without recording a transaction when the binding call returns
            // false. A mode other than these two throws before any binding or transaction is
            // touched.
            switch (operation.Mode)
            {
                case ChangeGuestCategoryOperation.ChangeCategoryMode.Add:
                    if (!Repositories.GuestCategoryBinding.AddBinding(session, guest, category))
                    {
                        return;
                    }

                    transaction = new SetGuestCategoryTransaction(guest, operation.GuestCategoryId, orderId, SystemTime.NowOffset, PosToEngineConverter.GetCategoryTransactionDescription(category.Name, operation.GuestCategoryId), operation.MarketingCampaignId, operation.ActionId, terminalGroupId);
                    break;
                case ChangeGuestCategoryOperation.ChangeCategoryMode.Remove:
                    if (!Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, category))
                    {
                        return;
                    }

                    transaction = new RemoveGuestCategoryTransaction(guest, operation.GuestCategoryId, orderId, SystemTime.NowOffset, PosToEngineConverter.GetCategoryTransactionDescription(category.Name, operation.GuestCategoryId), operation.MarketingCampaignId, operation.ActionId, terminalGroupId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            transaction.Guest = guest;
            Repositories.Transaction.Add(session, transaction);
        }
    }
}
