using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
    /// <summary>
    /// Reads the programs (wallets) of the organization and the balances of guests and certificates.
    /// </summary>
    public interface IWalletOperator
    {
        WalletInfo GetWalletInfo(Guid walletId);

        IList<WalletInfo> GetWallets();

        /// <summary>
        /// Balance of the guest in the wallet, or of the certificate when certificateId is given.
        /// </summary>
        IPaymentBalanceInfo GetBalanceSource(Guid walletId, Guid? guestId, Guid? certificateId = null);

        IList<IPaymentBalanceInfo> GetUserWallets(Guid guestId, bool includeInactive);
    }
}
