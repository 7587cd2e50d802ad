using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Context of a guest: the guest, the referrer and the guest's wallets.
    /// </summary>
    public interface IGuestContext : ILoyaltyContext
    {
        /// <summary>
        /// Null when the order has no guest. Guest actions check this first.
        /// </summary>
        Guid? GuestId { get; }

        Guest Guest { get; }

        Guid? ReferrerId { get; }

        SourceOfChange RegistrationSource { get; }

        DateTime? GuestBirthday { get; }

        DateTimeOffset? GuestLastVisitDate { get; }

        DateTimeOffset? GuestRegisteredDate { get; }

        DateTimeOffset? GuestFirstOrderDate { get; }

        bool GuestHasCategory(Guid categoryId);

        bool ReferrerHasCategory(Guid categoryId);

        /// <summary>
        /// guestId is nullable here, as it is on the context itself.
        /// </summary>
        IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId);

        /// <summary>
        /// A certificate balance is looked up within a wallet.
        /// </summary>
        IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId);

        WalletInfo GetWalletInfo(Guid walletId);
    }
}
