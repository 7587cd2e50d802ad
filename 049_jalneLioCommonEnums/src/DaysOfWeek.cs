/*
 * One bit per day, Sunday 1 through Saturday 64, so a set of days combines with bitwise OR.
 */
using System;

namespace jalneLio.Common.Enums
{
    [Flags]
    public enum DaysOfWeek
    {
        None     = 0,
        Sunday   = 0b_0000_0001,
        Monday   = 0b_0000_0010,
        Tuesday  = 0b_0000_0100,
        Wednesday= 0b_0000_1000,
        Thursday = 0b_0001_0000,
        Friday   = 0b_0010_0000,
        Saturday = 0b_0100_0000
    }
}
