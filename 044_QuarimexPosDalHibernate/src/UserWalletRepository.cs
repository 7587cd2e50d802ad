/*
 * Reads and changes the link between a guest and a wallet, which holds the raw balance. Balances
 * given to callers add the sum of wallet transactions not yet sent, taken from the transaction
 * repository, to that raw balance. Queries built by CreateQueryOver hide user wallets of dirty
 * guests, while the guest-and-wallet lookups and Import query the table directly. Deletion is soft
 * through IsDeleted: GetOrCreateOrRestore revives such a row, whereas Import removes rows and
 * their counters outright before adding a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using midaRex.Pos.Dal.Hibernate.Properties;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Quarimex.Pos.Dal.Hibernate
{
    /// <summary>Репозиторий по кошелькам пользователей</summary>
    public class UserWalletRepository : SyncedEntityRepository<UserWallet>, IUserWalletRepository
    {
        /// <summary>
        /// Static projections shared by the Restrictions-based queries below; IsDirtyProperty
        /// reaches through Guest and so needs the guest join made in CreateQueryOver.
        /// </summary>
        private static readonly IProjection GuestProperty = Projections.Property<UserWallet>(uw => uw.Guest);
        private static readonly IProjection WalletProperty = Projections.Property<UserWallet>(uw => uw.Wallet);
        private static readonly IProjection GuestIdProperty = Projections.Property<UserWallet>(uw => uw.GuestId);
        private static readonly IProjection WalletIdProperty = Projections.Property<UserWallet>(uw => uw.WalletId);
        private static readonly IProjection IsDeletedProperty = Projections.Property<UserWallet>(uw => uw.IsDeleted);
        private static readonly IProjection IsDirtyProperty = Projections.Property<UserWallet>(uw => uw.Guest.IsDirty);

        private static readonly ILog WalletLog = DaldeZaLogManager.GetLogger(typeof(UserWalletRepository));

        public IList<UserWalletBalanceInfo> GetGuestWalletsBalance(ISession session, Guest guest)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (guest == null)
                throw new ArgumentNullException("guest");

            // Only non-deleted user wallets of active wallets are listed, and one transaction-sum
            // query runs per wallet; a raw balance of 500 with unsent transactions summing -120 is
            // reported as 380.
            return GetByGuest(session, guest, false).Select(x =>
                {
                    var nsum = Repositories.Transaction.GetNotSentWalletTransactionsSum(session, guest.Id, x.Wallet);
                    return new UserWalletBalanceInfo
                        {
                            Wallet = x.Wallet,
                            Balance = x.RawBalance + nsum,
                            UserWalletId = x.Id,
                        };
                }).ToList();
        }

        /// <summary>
        /// Получает ревизию кошелька пользователя
        /// </summary>
        public long GetRevision(ISession session, Guid guestId, Guid walletId)
        {
            // Deleted rows are searched too; with no matching row the nullable projection stays
            // null and the exception below is raised.
            var revision =
                GetByGuestForWalletQuery(session, guestId, walletId, true).Select(RevisionProperty).SingleOrDefault<long?>();

            if (!revision.HasValue)
                throw new JalneLioException(string.Format("UserWallet not found for guestId: {0} and walletId: {1}.", guestId, walletId),
                                           Resources.UserWalletNotFound);

            return revision.GetValueOrDefault();
        }

        public UserWallet GetOrCreateOrRestore(ISession session, Guest guest, Wallet wallet)
        {
            // An inactive wallet is refused before any lookup, so no row is created or restored
            // for it.
            if (!wallet.IsActive)
                throw new JalneLioException(string.Format("GetOrCreateOrRestore can't be executed, because Wallet={0} is deleted.", wallet), Resources.OperationFailedBecauseWalledIsDeleted);

            // Deleted rows are searched as well, so this method reuses a soft-deleted row instead
            // of adding a second one for the same guest and wallet.
            var userWallet = GetByGuestForWallet(session, guest.Id, wallet.Id, true);
            if (userWallet == null)
            {
                userWallet = new UserWallet(wallet, guest, false);

                Add(session, userWallet);
                return userWallet;
            }

            if (!userWallet.IsDeleted)
                return userWallet;

            userWallet.IsDeleted = false;
            Update(session, userWallet);
            return userWallet;
        }

        public UserWallet GetByGuestForWallet(ISession session, Guid guestId, Guid walletId, bool includeDeleted)
        {
            return GetByGuestForWalletQuery(session, guestId, walletId, includeDeleted).SingleOrDefault();
        }

        public UserWallet GetNotDeleted(ISession session, Guid guestId, Guid walletId)
        {
            return GetByGuestForWallet(session, guestId, walletId, false);
        }

        public void Import(ISession session, Guid id, Guest guest, Wallet wallet, decimal balance, int lastModifiedHash, bool isDeleted)
        {
            // This query skips the dirty-guest filter of CreateQueryOver, so user wallets of a
            // dirty guest are removed too.
            var currentUw = session.QueryOver<UserWallet>()
                .Where(Restrictions.Eq(GuestProperty, guest))
                .Where(Restrictions.Eq(WalletProperty, wallet))
                .List();

            // Existing rows for this pair are replaced: the counters of each row are deleted
            // before the row itself, and the warnings log the replaced ids and the new id.
            if (currentUw.Any())
            {
                WalletLog.WarnFormat("Removing all user wallets {0}, guest {1}, wallet {2}.", string.Join(",", currentUw.Select(uw => uw.Id.ToString())), guest, wallet);

                foreach (var userWallet in currentUw)
                {
                    Repositories.UserWalletCounterNum.DeleteByParentEntity(session, userWallet.Id);
                    Remove(session, userWallet);
                }
                // Flushing sends the deletes to the database before the new row is added, so the
                // insert is not queued behind the old rows.
                session.Flush();
                WalletLog.Warn(string.Format("Adding new user wallet with id {0}.", id));
            }
            // The new row takes the given id, balance, deleted flag and hash as imported values
            // rather than generated ones.
            var db = new UserWallet(id, wallet, guest, balance, isDeleted);
            db.LastModifiedHash = lastModifiedHash;
            Add(session, db);
        }

        /// <summary>Пополнить кошелек по заказу</summary>
        public RefillWalletFromOrderTransaction RefillFromOrder(ISession session, UserWallet userWallet, Guid? marketingCampainId, decimal sum, int? count, PosOrder order, WalletNotificationType walletNotificationType, string walletNotificationText, bool sendCustomPush, Guid? pushEndpointId)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            // An inactive wallet is refused first, then a deleted user wallet; both throw before
            // any balance is read.
            CheckUserWallet(userWallet);

            var nsum = Repositories.Transaction.GetNotSentWalletTransactionsSum(session, userWallet.Guest.Id, userWallet.Wallet);

            var balance = userWallet.RawBalance + nsum;

            // Only a negative refill is refused, and only when it would leave the effective
            // balance below zero: balance 100 with sum -150 gives -50 and throws, while balance
            // -20 with sum +10 gives -10 and passes.
            if (balance + sum < decimal.Zero && sum < decimal.Zero)
            {
                throw new JalneLioException(string.Format("Wallet balance can't be negative after refill. UserWallet:{0}, guest:{1}, order:{2}, sum: {3}.", userWallet.Id, userWallet.Guest.Id, order.Id, sum),
                                              Resources.WalletBalanceCantBeNegativeAfterRefill);
            }

            // The transaction records the balance before the refill and the order's terminal
            // group, with the time from SystemTime.Now; the user wallet itself is not changed
            // here.
            var transaction = new RefillWalletFromOrderTransaction(userWallet.Guest, order.Id, SystemTime.Now, sum,
                                                                     count, balance, userWallet.Wallet, order.TerminalGroupId)
                {
                    MarketingCampaignId = marketingCampainId,
                    WalletNotificationType = walletNotificationType,
                    SmsText = walletNotificationText,
                    SendCustomPush = sendCustomPush,
                    PushEndpointId = pushEndpointId
                };

            return Repositories.Transaction.Add(session, transaction);
        }

        /// <summary>
        /// Получить текущий баланс кошелька
        /// </summary>
        public decimal GetAccurateBalance(ISession session, UserWallet userWallet)
        {
            // Same effective balance as in GetGuestWalletsBalance, without checks on deleted or
            // inactive state.
            var nsum = Repositories.Transaction.GetNotSentWalletTransactionsSum(session, userWallet.Guest.Id, userWallet.Wallet);
            return userWallet.RawBalance + nsum;
        }

        public override IQueryOver<UserWallet, UserWallet> CreateQueryOver(ISession session)
        {
            // Alias placeholder that is never assigned; it only names the joined guest so the
            // IsDirty restriction can resolve.
            Guest Guest = null;

            return session.QueryOver<UserWallet>()
                .JoinAlias(mc => mc.Guest, () => Guest)
                .Where(Restrictions.Eq(IsDirtyProperty, false));
        }

        private IList<UserWallet> GetByGuest(ISession session, Guest guest, bool includeDeleted)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (guest == null)
                throw new ArgumentNullException("guest");

            // A dirty guest gets an empty list, matching the dirty-guest filter of
            // CreateQueryOver, which this query does not use.
            if (guest.IsDirty)
                return new List<UserWallet>();

            Wallet wallet = null;

            // Joining the wallet lets inactive wallets be filtered out; deleted user wallets are
            // dropped only when includeDeleted is false.
            var query = session.QueryOver<UserWallet>()
                .Where(x => x.GuestId == guest.Id)
                .JoinAlias(x => x.Wallet, () => wallet)
                .Where(x => wallet.IsActive);

            if (!includeDeleted)
                query = query.Where(x => !x.IsDeleted);

            return query.List();
        }

        private static IQueryOver<UserWallet, UserWallet> GetByGuestForWalletQuery(ISession session, Guid guestId, Guid walletId, bool includeDeleted)
        {
            // Filters on the id columns only, with no guest join, so rows of dirty guests are
            // found too; more than one match makes SingleOrDefault in callers fail.
            var query = session.QueryOver<UserWallet>()
                .Where(Restrictions.Eq(WalletIdProperty, walletId))
                .Where(Restrictions.Eq(GuestIdProperty, guestId));

            if (!includeDeleted)
            {
                query = query.Where(Restrictions.Eq(IsDeletedProperty, false));
            }
            return query;
        }

        private static void CheckUserWallet(UserWallet uw)
        {
            // The wallet's activity is checked before the user wallet's deleted flag, so an
            // inactive wallet is reported even for a deleted user wallet.
            if (!uw.Wallet.IsActive)
            {
                throw new JalneLioException(string.Format("Can't refill userWallet={0}, because wallet={1} is not active.", uw.Id, uw.WalletId),
                                           Resources.CantRefillUserWalletBecauseItIsNotActive);
            }
            if (uw.IsDeleted)
            {
                throw new JalneLioException(string.Format("Can't refill userWallet={0}, because userWallet is deleted.", uw.Id),
                                           Resources.CantRefillUserWalletBecauseItIsDeleted);
            }
        }
    }
}
