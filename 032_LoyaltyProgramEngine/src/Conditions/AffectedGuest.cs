/*
 * Names who is affected, the guest (0, the default) or the referrer, and IAffectReferrer exposes
 * this choice.
 */
namespace LoyaltyProgramEngine.Conditions
{
    public enum AffectedGuest
    {
        Guest = 0,

        Referrer = 1
    }
}

namespace LoyaltyProgramEngine.Context
{
    using LoyaltyProgramEngine.Conditions;

    public interface IAffectReferrer
    {
        AffectedGuest AffectedGuest { get; }
    }
}
