/*
 * Reads and changes the link rows between guests and wallets, each of which carries a stored raw
 * balance. The balance callers see is that raw balance plus the sum of the guest's not-yet-sent
 * wallet transactions for the same wallet, which the transaction repository computes. Both the
 * guest balance list and RefillFromOrder use that figure. Lookups by guest and wallet share one
 * query builder that can include soft-deleted rows. The overridden base query hides rows whose
 * guest is dirty. Import replaces any existing rows for a guest and wallet pair, deleting their
 * counters first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Dal.Hibernate.Properties;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;

using NHibernate;
using NHibernate.Criterion;

namespace Quarimex.Pos.Dal.Hibernate
{
    public class UserWalletRepository : SyncedEntityRepository<global::Quarimex.Pos.Domain.BO.UserWallet>, global::Quarimex.Pos.Domain.Dal.IUserWalletRepository
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (UserWalletRepository));

        private static readonly IProjection GuestProperty =
            Projections.Property<global::Quarimex.Pos.Domain.BO.UserWallet>(uw => uw.Guest);

        private static readonly IProjection WalletProperty =
            Projections.Property<global::Quarimex.Pos.Domain.BO.UserWallet>(uw => uw.Wallet);

        private static readonly IProjection GuestIdProperty =
            Projections.Property<global::Quarimex.Pos.Domain.BO.UserWallet>(uw => uw.GuestId);

        private static readonly IProjection WalletIdProperty =
            Projections.Property<global::Quarimex.Pos.Domain.BO.UserWallet>(uw => uw.WalletId);

        private static readonly IProjection IsDeletedProperty =
            Projections.Property<global::Quarimex.Pos.Domain.BO.UserWallet>(uw => uw.IsDeleted);

        /// <summary>
        /// The path goes through Guest, so this projection only resolves in a query that joins the
        /// guest, as CreateQueryOver does.
        /// </summary>
        private static readonly IProjection IsDirtyProperty =
            Projections.Property<global::Quarimex.Pos.Domain.BO.UserWallet>(uw => uw.Guest.IsDirty);

        /// <summary>
        /// Returns one entry per active, non-deleted wallet of the guest, and an empty list for a
        /// dirty guest. GetNotSentWalletTransactionsSum is called once per wallet.
        /// </summary>
        public IList<UserWalletBalanceInfo> GetGuestWalletsBalance(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest)
        {
            if(session == null)
            {
                throw new ArgumentNullException("session");
            }
            if(guest == null)
            {
                throw new ArgumentNullException("guest");
            }
            var userWallets = GetByGuest(session, guest);
            return userWallets.Select(x =>
                {
                    var notSentWalletTransactionsSum = global::Quarimex.Pos.Domain.Repositories.Transaction.GetNotSentWalletTransactionsSum(session, guest, x.Wallet);
                    // Example: a RawBalance of 100 with unsent transactions summing to -30 reports
                    // a Balance of 70.
                    return new UserWalletBalanceInfo {Wallet = x.Wallet, Balance = x.RawBalance + notSentWalletTransactionsSum, UserWalletId = x.Id};
                }).ToList();
        }

        /// <summary>
        /// Reads only the revision column and includes soft-deleted rows. A missing row raises
        /// JalneLioException instead of returning zero.
        /// </summary>
        public long GetRevision(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest, Guid walletId)
        {
            var version = GetByGuestForWalletQuery(session, guest, walletId, true).Select(RevisionProperty).SingleOrDefault<long?>();
            if (!version.HasValue)
            {
                throw new JalneLioException(String.Format("UserWallet not found for guest {0} and walletId: {1}.", guest, walletId), Resources.UserWalletNotFound);
            }
            return version.GetValueOrDefault();
        }

        /// <summary>
        /// Inactive wallets are refused first. The search includes deleted rows, so a soft-deleted
        /// link is revived by clearing IsDeleted rather than by adding a second row for the same
        /// guest and wallet. A second row would make later SingleOrDefault lookups throw.
        /// </summary>
        public global::Quarimex.Pos.Domain.BO.UserWallet GetOrCreateOrRestore(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest, global::Quarimex.Pos.Domain.BO.Wallet wallet)
        {
            if (!wallet.IsActive)
            {
                throw new JalneLioException(String.Format("GetOrCreateOrRestore can't be executed, because Wallet={0} is deleted.", wallet), Resources.OperationFailedBecauseWalledIsDeleted);
            }
            var uw = GetByGuestForWallet(session, guest, wallet.Id, true);
            if (uw == null)
            {
                uw = new global::Quarimex.Pos.Domain.BO.UserWallet(wallet, guest, false);
                Add(session, uw);
            }
            else if (uw.IsDeleted)
            {
                uw.IsDeleted = false;
                Update(session, uw);
            }
            return uw;
        }

        /// <summary>
        /// includeDeleted stays false here, so a soft-deleted link comes back as null.
        /// </summary>
        public global::Quarimex.Pos.Domain.BO.UserWallet GetNotDeleted(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest, Guid walletId)
        {
            return GetByGuestForWallet(session, guest, walletId);
        }

        /// <summary>
        /// Always adds a fresh row with the given id, balance, deletion flag and hash. Any rows
        /// already linking this guest and wallet, deleted or not, are removed first together with
        /// their counter rows.
        /// </summary>
        public void Import(ISession session, Guid id, global::Quarimex.Pos.Domain.BO.Guest guest, global::Quarimex.Pos.Domain.BO.Wallet wallet, decimal balance, int lastModifiedHash, bool isDeleted)
        {
            // The query skips the dirty-guest filter of CreateQueryOver, so rows of a dirty
            // guest are removed too.
            var incorrectUserWallets = session.QueryOver<global::Quarimex.Pos.Domain.BO.UserWallet>()
                .Where(Restrictions.Eq(GuestProperty, guest))
                .Where(Restrictions.Eq(WalletProperty, wallet))
                .List();
            if (incorrectUserWallets.Any())
            {
                Log.WarnFormat("Removing all user wallets {0}, guest {1}, wallet {2}.", String.Join(",", incorrectUserWallets.Select(uw => uw.Id.ToString())), guest, wallet);
                foreach (var userWallet in incorrectUserWallets)
                {
                    // The counters are removed before the wallet row that is their parent.
                    global::Quarimex.Pos.Domain.Repositories.UserWalletCounterNum.DeleteByParentEntity(session, userWallet.Id);
                    Remove(session, userWallet);
                }
                // The flush writes the deletes to the database before the replacement row for the
                // same guest and wallet is added.
                session.Flush();
                Log.Warn(String.Format("Adding new user wallet with id {0}.", id));
            }
            var userWalletToImport = new global::Quarimex.Pos.Domain.BO.UserWallet(id, wallet, guest, balance, isDeleted) {LastModifiedHash = lastModifiedHash};

            Add(session, userWalletToImport);
        }

        /// <summary>
        /// Checks that the wallet is active and not deleted, then records a refill transaction
        /// instead of changing RawBalance directly. The accurate balance at this moment is stored
        /// on the transaction.
        /// </summary>
        public RefillWalletFromOrderTransaction RefillFromOrder(ISession session, global::Quarimex.Pos.Domain.BO.UserWallet userWallet,
            Guid? marketingCampainId, decimal sum, int? count, PosOrder order, bool sendCustomSms, bool sendCustomPush)
        {
            if(session == null)
            {
                throw new ArgumentNullException("session");
            }
            CheckUserWallet(userWallet);
            var accurateBalance = GetAccurateBalance(session, userWallet);
            // Only negative sums are checked. A balance of 50 with a sum of -80 gives -30 and
            // throws. A balance of -10 with a sum of +5 passes, because the sum is not negative.
            if (accurateBalance + sum < 0 && sum < 0)
            {
                throw new JalneLioException(String.Format("Wallet balance can't be negative after refill. UserWallet:{0}, guest:{1}, order:{2}, sum: {3}.", userWallet.Id, userWallet.Guest.Id, order.Id, sum),
                    Resources.WalletBalanceCantBeNegativeAfterRefill);
            }
            var entity = new RefillWalletFromOrderTransaction(userWallet.Guest, order.Id, SystemTime.Now, sum, count, accurateBalance, userWallet.Wallet)
                {
                    MarketingCampaignId = marketingCampainId,
                    SendCustomSms = sendCustomSms,
                    SendCustomPush = sendCustomPush
                };
            // Returns whatever the transaction repository's Add returns.
            return Domain.Repositories.Transaction.Add(session, entity);
        }

        /// <summary>
        /// This is the same figure GetGuestWalletsBalance reports: the stored raw balance corrected
        /// by transactions not yet sent.
        /// </summary>
        public decimal GetAccurateBalance(ISession session, global::Quarimex.Pos.Domain.BO.UserWallet userWallet)
        {
            var notSentWalletTransactionsSum = global::Quarimex.Pos.Domain.Repositories.Transaction.GetNotSentWalletTransactionsSum(session, userWallet.Guest, userWallet.Wallet);
            return userWallet.RawBalance + notSentWalletTransactionsSum;
        }
        
        /// <summary>
        /// Inherited lookups use this as their base query. It joins the guest so that
        /// IsDirtyProperty can resolve, and it drops rows whose guest is marked dirty.
        /// </summary>
        public override IQueryOver<global::Quarimex.Pos.Domain.BO.UserWallet, global::Quarimex.Pos.Domain.BO.UserWallet> CreateQueryOver(ISession session)
        {
            global::Quarimex.Pos.Domain.BO.Guest guestAlias = null;
            return session.QueryOver<global::Quarimex.Pos.Domain.BO.UserWallet>()
                    .JoinAlias(mc => mc.Guest, () => guestAlias)
                    .Where(Restrictions.Eq(IsDirtyProperty, false));
        }
        
        private IList<global::Quarimex.Pos.Domain.BO.UserWallet> GetByGuest(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest, bool includeDeleted = false)
        {
            if(session == null)
            {
                throw new ArgumentNullException("session");
            }
            if(guest == null)
            {
                throw new ArgumentNullException("guest");
            }
            // A dirty guest returns an empty list without querying, which matches the dirty filter
            // of CreateQueryOver.
            if (guest.IsDirty)
            {
                return new List<global::Quarimex.Pos.Domain.BO.UserWallet>();
            }

            global::Quarimex.Pos.Domain.BO.Wallet walletAlias = null;
            // Joining the wallet lets the query keep only active wallets. Links to inactive
            // wallets never appear here, even with includeDeleted.
            var userWallets = session
                .QueryOver<global::Quarimex.Pos.Domain.BO.UserWallet>()
                .Where(ow => ow.GuestId == guest.Id)
                .JoinAlias(uw => uw.Wallet, () => walletAlias)
                .Where(uw => walletAlias.IsActive);

            if (!includeDeleted)
            {
                userWallets = userWallets.Where(ow => !ow.IsDeleted);
            }
            return userWallets.List<global::Quarimex.Pos.Domain.BO.UserWallet>();
        }
                
        public global::Quarimex.Pos.Domain.BO.UserWallet GetByGuestForWallet(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest, Guid walletId, bool includeDeleted = false)
        {
                // Returns null when no row matches and throws when several do.
                // GetOrCreateOrRestore avoids that case by reviving a deleted row instead of
                // duplicating it.
                return GetByGuestForWalletQuery(session, guest, walletId, includeDeleted)
                    .SingleOrDefault();
        }

        /// <summary>
        /// The builder is static and does not use CreateQueryOver, so neither the dirty-guest
        /// filter nor the active-wallet filter applies. guest.Id is read directly, so guest must
        /// not be null.
        /// </summary>
        private static IQueryOver<global::Quarimex.Pos.Domain.BO.UserWallet, global::Quarimex.Pos.Domain.BO.UserWallet> GetByGuestForWalletQuery(ISession session, global::Quarimex.Pos.Domain.BO.Guest guest, Guid walletId, bool includeDeleted)
        {
            var query = session
                .QueryOver<global::Quarimex.Pos.Domain.BO.UserWallet>()
                .Where(Restrictions.Eq(WalletIdProperty, walletId))
                .Where(Restrictions.Eq(GuestIdProperty, guest.Id));

            if (!includeDeleted)
            {
                query = query.Where(Restrictions.Eq(IsDeletedProperty, false));
            }
            return query;
        }

        /// <summary>
        /// An inactive wallet is reported before a deleted link, so a link that is both gets the
        /// inactive-wallet error.
        /// </summary>
        private static void CheckUserWallet(global::Quarimex.Pos.Domain.BO.UserWallet uw)
        {
            if (!uw.Wallet.IsActive)
            {
                throw new JalneLioException(String.Format("Can't refill userWallet={0}, because wallet={1} is not active.", uw.Id, uw.WalletId),
                    Resources.CantRefillUserWalletBecauseItIsNotActive);
            }
            if (uw.IsDeleted)
            {
                throw new JalneLioException(String.Format("Can't refill userWallet={0}, because userWallet is deleted.", uw.Id), Resources.CantRefillUserWalletBecauseItIsDeleted);
            }
        }
    }
}
