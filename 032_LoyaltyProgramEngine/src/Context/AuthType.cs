/*
 * Authentication kinds stored as a byte. No member has the value 4.
 */
namespace LoyaltyProgramEngine.Context
{
    public enum AuthType : byte
    {
        None = 0,
        CardTrack = 1,
        CardNumber = 2,
        Phone = 3,
        Certificate = 5,
        Email = 6
    }
}
