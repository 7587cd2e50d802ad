using System;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// A balance that can pay an order: the guest's user wallet or a certificate.
    /// </summary>
    public interface IPaymentBalanceInfo
    {
        /// <summary>
        /// Id of the user wallet or of the certificate.
        /// </summary>
        Guid Id { get; }

        WalletInfo Wallet { get; }

        BalanceSourceType BalanceSourceType { get; }

        /// <summary>
        /// Writable: payments built during a run lower it, so later payments see what is left.
        /// </summary>
        decimal Balance { get; set; }
    }
}
