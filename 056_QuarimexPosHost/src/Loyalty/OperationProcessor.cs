/*
 * Applies single loyalty engine operations for one order to the database through one NHibernate
 * session given at construction. Each Process overload loads the guest, wallet or category it
 * needs by id through the domain repositories, then changes stored state. The SMS, counter and
 * category overloads add a transaction record tagged with the order id. The wallet overload passes
 * the order to the repository's refill call instead. Operations are applied in whatever order the
 * caller invokes the overloads.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Exceptions;
using Quarimex.Pos.Host.Converter;
using jalneLio.Common.Logging;
using jalneLio.Common;
using NHibernate;
using LoyaltyProgramEngine.Operations;

namespace Quarimex.Pos.Host.Loyalty
{
    public class OperationProcessor
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(OperationProcessor));

        /// <summary>
        /// Shared by every Process call: all repository reads and writes go through it, so they
        /// join whatever unit of work the caller opened on this session.
        /// </summary>
        private readonly ISession session;

        public OperationProcessor(ISession session)
        {
            this.session = session;
        }

        public void Process(AddMoneyInWalletOperation operation, Guid orderId)
        {
            // если гость не привязан к кошельку, то привязать
            var guest = Domain.Repositories.Guest.GetById(session, operation.GuestId);
            var order = Domain.Repositories.Order.GetById(orderId);
            var wallet = Domain.Repositories.Wallet.GetById(session, operation.Wallet.Id);

            // An inactive wallet ends the call with only a warning, before the guest's wallet
            // credentials are fetched or created and before any refill.
            if (!wallet.IsActive)
            {
                Log.Warn($"Skip processing AddMoneyInWalletOperation for order={orderId}, because program wallet={wallet.Id} is not active.");
                return;
            }

            var creds = Domain.Repositories.UserWallet.GetOrCreateOrRestore(session, guest, wallet);

            // Null unless the wallet's program counts products; then a whole number of products
            // taken from Sum.
            var refillProductCount = GetRefillCount(operation, wallet);

            Domain.Repositories.UserWallet.RefillFromOrder(session, creds, operation.MarketingCampaignId, operation.Sum, refillProductCount, order, operation.SendCustomSms);
        }

        /// <summary>
        /// Only ProductCountSingleToBundle programs get a count. Sum 3.0 gives 3, while 2.5 leaves
        /// a remainder of 0.5 and throws. Every other program type returns null.
        /// </summary>
        private static int? GetRefillCount(AddMoneyInWalletOperation operation, Wallet wallet)
        {
            int? refillProductCount = null;

            if (wallet.Program.ProgramType == Domain.BO.ProgramType.ProductCountSingleToBundle)
            {
                if (operation.Sum % 1 != 0)
                {
                    throw new InvalidOperationException($"Expected int value to refill product count, but was {operation.Sum}");
                }

                // Sum is whole here, so nothing is truncated; a value outside the Int32 range
                // still throws OverflowException.
                refillProductCount = Decimal.ToInt32(operation.Sum);
            }

            return refillProductCount;
        }

        public void Process(SendSmsOperation operation, Guid orderId)
        {
            var recipient = Domain.Repositories.Guest.GetById(session, operation.GuestId);
            // The SMS expires SmsTtl after the current time, so a one-hour TTL gives a die time
            // one hour after the creation time passed alongside it.
            Domain.Repositories.Transaction.Add(session, new SendSmsTransaction(recipient, operation.SmsText, SystemTime.NowOffset.Add(operation.SmsTtl), SystemTime.NowOffset) { OrderId = orderId, MarketingCampaignId = operation.MarketingCampaignId });
        }

        public void Process(ChangeCounterValueOperation operation, Guid orderId)
        {
            Guest guest = Domain.Repositories.Guest.GetById(session, operation.GuestId);
            
            // Read-modify-write: the stored value plus Diff is written back, so 10 with a Diff of
            // -3 becomes 7. The transaction records only the Diff.
            Decimal counterValue = Domain.Repositories.GuestLoyaltyCounterRepository.GetCounterValue(session, operation.GuestId, operation.CounterMetricId);

            Domain.Repositories.GuestLoyaltyCounterRepository.CreateOrUpdateCounterValue(session, operation.GuestId, operation.CounterMetricId, counterValue + operation.Diff);
            Domain.Repositories.Transaction.Add(session, new ChangeCounterValueTransaction(guest, orderId, operation.CounterMetricId, operation.Diff, SystemTime.NowOffset));
        }

        public void Process(ChangeGuestCategoryOperation operation, Guid orderId)
        {
            Transaction transaction;

            Guest guest = Domain.Repositories.Guest.GetById(session, operation.GuestId);
            GuestCategory category = Domain.Repositories.GuestCategory.GetById(session, operation.GuestCategoryId);

            // Each branch records a transaction only when the binding call returns true; a false
            // result returns early, with no transaction added.
            switch (operation.Mode)
            {
                case ChangeGuestCategoryOperation.ChangeCategoryMode.AddToCategory:
                    if (!Domain.Repositories.GuestCategoryBinding.AddBinding(session, guest, category))
                    {
                        return;
                    }

                    transaction = new SetGuestCategoryTransaction(guest, operation.GuestCategoryId, orderId, SystemTime.NowOffset, PosToEngineConverter.GetCategoryTransactionDescription(category.Name, operation.GuestCategoryId));
                    break;
                case ChangeGuestCategoryOperation.ChangeCategoryMode.RemoveFromCategory:
                    if (!Domain.Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, category))
                    {
                        return;
                    }

                    transaction = new RemoveGuestCategoryTransaction(
                    guest, operation.GuestCategoryId, orderId, SystemTime.NowOffset, PosToEngineConverter.GetCategoryTransactionDescription(category.Name, operation.GuestCategoryId));
                    break;
                default:
                    // Any mode other than adding or removing is rejected.
                    throw new ArgumentOutOfRangeException();
            }

            transaction.Guest = guest;
            Domain.Repositories.Transaction.Add(session, transaction);
        }
    }
}
