using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
    /// <summary>
    /// An operation on a wallet whose sum a custom notification (SMS, web hook) tells the guest.
    /// </summary>
    public interface ICustomSmsOperation
    {
        decimal Sum { get; }

        WalletInfo Wallet { get; }
    }
}
