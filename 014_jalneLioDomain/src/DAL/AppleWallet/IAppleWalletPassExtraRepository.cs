/*
 * Finds the extra record attached to an Apple Wallet pass; a separate call returns only its
 * revision, as a nullable long.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.AppleWallet;
using NHibernate;

namespace jalneLio.Domain.DAL.AppleWallet
{
    public interface IAppleWalletPassExtraRepository :
        IRepository<AppleWalletPassExtra>
    {
        AppleWalletPassExtra TryGetByAppleWalletPass(ISession session, AppleWalletPass appleWalletPass);
        long? TryGetRevisionByAppleWalletPass(ISession session, AppleWalletPass appleWalletPass);
    }
}
