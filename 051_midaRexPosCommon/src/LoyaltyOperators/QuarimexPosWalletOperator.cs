/*
 * Supplies the loyalty engine with wallet data from the POS domain through one session. It maps
 * wallets to WalletInfo, finds the balance source a payment can draw from (a guest's user wallet
 * or a certificate), lists a guest's user wallets with balances, and adds a guest to a program.
 * Every WalletInfo is built by Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using jalneLio.Common.Enums;
using static Quarimex.Pos.Domain.Repositories;
using Quarimex.Pos.Domain.Dal;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    public class QuarimexPosWalletOperator : IWalletOperator
    {
        private readonly ISession session;

        public QuarimexPosWalletOperator(ISession session)
        {
            this.session = session;
        }

        public WalletInfo GetWalletInfo(Guid walletId)
        {
            var wallet = Wallet.GetById(session, walletId);
            return Convert(wallet);
        }

        public IList<WalletInfo> GetWallets() =>
            Wallet.GetAll(session).Select(Convert).ToList();

        public void AddGuestToProgram(Guid walletId, Guid guestId)
        {
            var guest = Quarimex.Pos.Domain.Repositories.Guest.GetById(session, guestId);
            var wallet = Wallet.GetById(session, walletId);
            // Only active wallets of Bonus programs get a user wallet; for any other wallet the
            // call does nothing.
            if (CanCreateUserWallet(wallet)) { 
                UserWallet.GetOrCreateOrRestore(session, guest, wallet);
            }
        }

        public IPaymentBalanceInfo GetBalanceSource(Guid walletId, Guid? guestId, Guid? certificateId)
        {
            if (guestId == null && certificateId == null) 
                throw new ArgumentException("GuestId and certificateId can't both be null.");

            var wallet = Wallet.GetById(session, walletId);
            // The program type picks the branch: non-certificate programs use the guest and
            // certificate programs use the certificate. Any other combination, such as only a
            // guest id on a certificate wallet, reaches the final return null.
            if (guestId != null && wallet.Program.ProgramType != ProgramType.Certificate)
            {
                // A guest with no non-deleted user wallet on this wallet gives null rather than an
                // error.
                var uw = UserWallet.GetNotDeleted(session, guestId.Value, walletId);
                if(uw == null)
                    return null;
                var balance = UserWallet.GetAccurateBalance(session, uw);
                return new UserWalletInfo(uw.Id, Convert(wallet), balance);
            }
            if (certificateId != null && wallet.Program.ProgramType == ProgramType.Certificate)
            {
                var certificate = Quarimex.Pos.Domain.Repositories.Certificate.TryGetUsableById(session, certificateId.Value);
                if (certificate == null)
                    return null;
                var notSentBalanceSpendSum = Quarimex.Pos.Domain.Repositories.Transaction.GetNotSentCertificateTransactionsSum(session, certificate);
                // A single-use certificate with any non-zero not-sent sum gives null.
                if (certificate.CertificateType == CertificateType.SingleUse && notSentBalanceSpendSum != Decimal.Zero)
                    return null;
                // The not-sent sum is added to the stored balance; for example, a balance of 500
                // and a not-sent sum of -200 give 300.
                var balance = certificate.Balance + notSentBalanceSpendSum;
                return new CertificateInfo(certificate.Id, Convert(wallet), balance);
            }
            return null;
        }

        public IList<IPaymentBalanceInfo> GetUserWallets(Guid guestId, bool includeInactive)
        {
            var guest = Quarimex.Pos.Domain.Repositories.Guest.GetById(session, guestId);
            // One repository call returns all of the guest's balances, already paired with user
            // wallet ids and wallets.
            var uws = UserWallet.GetGuestWalletsBalance(session, guest);
            List<IPaymentBalanceInfo> result = new List<IPaymentBalanceInfo>();
            foreach (var uw in uws)
            {
                result.Add(new UserWalletInfo(uw.UserWalletId, Convert(uw.Wallet), uw.Balance));
            }
            return result;
        }

        private static bool CanCreateUserWallet(Quarimex.Pos.Domain.BO.Wallet wallet)
        {
            var programType = wallet.Program.ProgramType;
            if (wallet.IsActive && programType == ProgramType.Bonus)
            {
                return true;
            }
            return false;
        }

        private static WalletInfo Convert(Quarimex.Pos.Domain.BO.Wallet wallet) =>
            new WalletInfo(
                wallet.Id,
                wallet.Program.Name,
                wallet.Program.ProgramType,
                wallet.IsActive,
                wallet.Program.RefillType,
                wallet.CustomBonusName);
    }
}
