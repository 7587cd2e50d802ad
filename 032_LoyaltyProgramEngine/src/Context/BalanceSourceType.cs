/*
 * Says whether a balance comes from a user wallet or a certificate.
 */
namespace LoyaltyProgramEngine.Context
{
    public enum BalanceSourceType
    {
        UserWallet = 0,
        Certificate = 1
    }
}
