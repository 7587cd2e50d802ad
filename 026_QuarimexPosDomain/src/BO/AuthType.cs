/*
 * Byte-sized set of guest authentication kinds; value 4 is unassigned, so Certificate is 5.
 */
using jalneLio.Common.Hibernate.Types;

namespace Quarimex.Pos.Domain.BO
{
    public enum AuthType : byte
    {
        None,
        CardTrack,
        CardNumber,
        Phone,
        Certificate = 5,
        Email = 6
    }
}
