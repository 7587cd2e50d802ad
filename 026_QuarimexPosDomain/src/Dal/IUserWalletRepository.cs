using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IUserWalletRepository : ISyncedRevisionedRepository<UserWallet>, IReadonlyRepository<UserWallet>
    {
        IList<UserWalletBalanceInfo> GetGuestWalletsBalance(ISession session, Guest guest);

        long GetRevision(ISession session, Guid guestId, Guid walletId);

        /// <summary>
        /// Always yields a user wallet for the pair. It creates a missing one and restores a
        /// deleted one.
        /// </summary>
        UserWallet GetOrCreateOrRestore(ISession session, Guest guest, Wallet wallet);

        /// <summary>
        /// Unlike GetOrCreateOrRestore, this leaves out deleted wallets and creates nothing.
        /// </summary>
        UserWallet GetNotDeleted(ISession session, Guid guestId, Guid walletId);

        /// <summary>
        /// Takes the id and the deleted flag as given, instead of making new ones.
        /// </summary>
        void Import(ISession session, Guid id, Guest guest, Wallet wallet, decimal balance, int lastModifiedHash, bool isDeleted);

        /// <summary>
        /// The campaign id, count and push endpoint may be null.
        /// </summary>
        RefillWalletFromOrderTransaction RefillFromOrder(ISession session, UserWallet userWallet, Guid? marketingCampainId, decimal sum,
            int? count, PosOrder order, WalletNotificationType walletNotificationType, string walletNotificationText,
            bool sendCustomPush, Guid? pushEndpointId);

        decimal GetAccurateBalance(ISession session, UserWallet userWallet);
    }
}
