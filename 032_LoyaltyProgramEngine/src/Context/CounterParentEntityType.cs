/*
 * Entity a counter belongs to: a guest or a user wallet.
 */
namespace LoyaltyProgramEngine.Context
{
    public enum CounterParentEntityType
    {
        Guest = 0,

        UserWallet = 1
    }
}
