/*
 * Flags with one bit per day, from Monday as 1 to Sunday as 64; for example Saturday | Sunday is
 * 96.
 */
using System;

namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// 7-битная маска дней недели.
    /// </summary>
    [Flags]
    public enum Weekdays
    {
        None = 0,

        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
    }
}
