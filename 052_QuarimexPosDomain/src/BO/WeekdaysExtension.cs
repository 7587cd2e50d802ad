/*
 * Tests Weekdays flag bits, returning true only when every bit of dayToCheck is set.
 */
using Quarimex.Pos.Domain;

namespace Quarimex.Pos.Domain.BO
{
    public static class WeekdaysExtension
    {
        public static bool IsDaySet(this Weekdays weekdays, Weekdays dayToCheck)
        {
            return (weekdays & dayToCheck) == dayToCheck;
        }
    }
}
