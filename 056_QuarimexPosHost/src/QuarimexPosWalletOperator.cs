/*
 * Implements the engine's wallet operator on top of an NHibernate session. It loads wallets,
 * converts them to engine WalletInfo records and enrolls guests into programs. Balances are
 * reported as the stored balance plus the sum of transactions not yet sent. GetBalanceSource picks
 * either a guest's user wallet or a certificate, depending on which id is given and on the
 * wallet's program type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Converters.Settings;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;
using NHibernate.Linq;
using ProgramType = Quarimex.Pos.Domain.BO.ProgramType;

namespace Quarimex.Pos.Host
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
            var wallet = Repositories.Wallet.GetById(session, walletId);
            return Convert(wallet);
        }

        public IList<WalletInfo> GetWallets()
        {
            var wallets = Repositories.Wallet.GetAll(session);
            return wallets.Select(Convert).ToList();
        }

        /// <summary>
        /// Enrollment happens only for active BonusAccount wallets; for any other wallet the call
        /// does nothing.
        /// </summary>
        public void AddGuestToProgram(Guid walletId, Guid guestId)
        {
            var guest = Repositories.Guest.GetById(session, guestId);
            var wallet = Repositories.Wallet.GetById(session, walletId);

            if (CanCreateUserWallet(wallet))
            {
                Repositories.UserWallet.GetOrCreateOrRestore(session, guest, wallet);
            }
        }

        /// <summary>
        /// Throws ArgumentException when both ids are null. The guest path runs when a guest id is
        /// given and the program is not Certificate. The certificate path runs when a certificate
        /// id is given and the program is Certificate. Any other combination returns null, for
        /// example only a guest id with a Certificate wallet. Null is also returned when there is
        /// no non-deleted user wallet or no usable certificate.
        /// </summary>
        public IPaymentBalanceInfo GetBalanceSource(Guid walletId, Guid? guestId, Guid? certificateId)
        {
            if (!guestId.HasValue && !certificateId.HasValue)
            {
                throw new ArgumentException("GuestId and certificateId can't both be null.");
            }
            var wallet = Repositories.Wallet.GetById(session, walletId);
            if (guestId.HasValue && wallet.Program.ProgramType != ProgramType.Certificate)
            {
                var guest = Repositories.Guest.GetById(session, guestId.Value);
                var userWallet = Repositories.UserWallet.GetNotDeleted(session, guest, walletId);

                if (userWallet == null)
                {
                    return null;
                }

                var balanceInNotSent = Repositories.Transaction.GetNotSentWalletTransactionsSum(session, guest, wallet);

                // A stored balance of 100 with a not-sent sum of -30 gives 70.
                var balance = userWallet.Balance + balanceInNotSent;

                return new UserWalletInfo(userWallet.Id, Convert(wallet), balance);
            }
            else if (certificateId.HasValue && wallet.Program.ProgramType == ProgramType.Certificate)
            {
                var certificate = Repositories.Certificate.TryGetUsableById(session, certificateId.Value);

                if (certificate == null)
                {
                    return null;
                }

                var notSentBalance = Repositories.Transaction.GetNotSentCertificateTransactionsSum(session, certificate);

                // A Web certificate with any non-zero not-sent sum gives no balance source, even
                // if its combined balance would be positive.
                if (certificate.CertificateType == CertificateType.Web && notSentBalance != decimal.Zero)
                {
                    return null;
                }

                var balance = certificate.Balance + notSentBalance;

                return new CertificateInfo(certificate.Id, Convert(wallet), balance);
            }
            return null;
        }

        /// <summary>
        /// Inactive wallets are dropped unless includeInactive is true. Each wallet is loaded once
        /// for the filter and again for the projection. Balances add not-sent transactions the same
        /// way as GetBalanceSource, and only UserWalletInfo entries are returned.
        /// </summary>
        public IList<IPaymentBalanceInfo> GetUserWallets(Guid guestId, bool includeInactive)
        {
            var guest = Repositories.Guest.GetById(session, guestId);

            var customerWallets = Repositories.UserWallet.GetNotDeleted(session, guest);

            return
                customerWallets.Where(x => includeInactive || Repositories.Wallet.GetById(session, x.WalletId).IsActive).Select(
                    x =>
                    {
                        var wallet = Repositories.Wallet.GetById(session, x.WalletId);

                        var balanceInNotSent = Repositories.Transaction.GetNotSentWalletTransactionsSum(session, guest, wallet);

                        var balance = x.Balance + balanceInNotSent;

                        IPaymentBalanceInfo info = new UserWalletInfo(x.UserWalletId, Convert(wallet), balance);

                        return info;
                    }).ToList();
        }

        private static bool CanCreateUserWallet(Wallet wallet)
        {
            var type = wallet.Program.ProgramType;

            if (wallet.IsActive && type == ProgramType.BonusAccount) return true;

            return false;
        }

        /// <summary>
        /// Builds a WalletInfo from a balance record's own fields, mapping the program type to the
        /// engine's type.
        /// </summary>
        private static WalletInfo Convert(UserWalletBalanceInfo wallet)
        {
            return new WalletInfo(wallet.WalletId, wallet.ProgramName, ProgramTypeConverter.ToEngine(wallet.ProgramType), wallet.IsActive);
        }

        private static WalletInfo Convert(Wallet wallet)
        {
            return new WalletInfo(wallet.Id, wallet.Program.Name, ProgramTypeConverter.ToEngine(wallet.Program.ProgramType), wallet.IsActive);
        }
    }
}
