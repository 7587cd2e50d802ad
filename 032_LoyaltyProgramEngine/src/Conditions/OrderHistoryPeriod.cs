/*
 * Periods for order history counters. The values are explicit and skip 7, with Custom0 to Custom4
 * taking 8 to 12.
 */
namespace LoyaltyProgramEngine.Conditions
{
    /*COUNTER_PERIOD*/
    public enum OrderHistoryPeriod
    {
        All = 0,

        Day = 1,

        Week = 2,

        Month = 3,

        Quarter = 4,

        Year = 5,

        MonthBegin = 6,

        Custom0 = 8,
        Custom1 = 9,
        Custom2 = 10,
        Custom3 = 11,
        Custom4 = 12
    }
}
