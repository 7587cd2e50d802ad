/*
 * Maps the three sex values between the POS domain enum and the server guest-sync enum in both
 * directions. Mapping is by member name, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

namespace Quarimex.Pos.Converters.Guests
{
    public static class SexConverter
    {
        public static Sex ToApiDto(this Domain.BO.Sex sex)
        {
            // An undefined cast value such as (Domain.BO.Sex)7 has no case and throws.
            switch (sex)
            {
                case Domain.BO.Sex.Unspecified:
                    return Sex.Unspecified;
                case Domain.BO.Sex.Male:
                    return Sex.Male;
                case Domain.BO.Sex.Female:
                    return Sex.Female;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sex));
            }
        }

        public static Domain.BO.Sex ToBo(this Sex sex)
        {
            // Incoming DTO values are checked the same way, so an unknown value from the server
            // stops the guest update that calls this.
            switch (sex)
            {
                case Sex.Unspecified:
                    return Domain.BO.Sex.Unspecified;
                case Sex.Male:
                    return Domain.BO.Sex.Male;
                case Sex.Female:
                    return Domain.BO.Sex.Female;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sex));
            }
        }
    }
}
