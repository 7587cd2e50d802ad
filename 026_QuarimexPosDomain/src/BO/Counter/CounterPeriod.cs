/*
 * Time windows for counter values; CreateOrUpdateCounterValue takes one value for each of the
 * eight.
 */
namespace Quarimex.Pos.Domain.BO.Counter
{
    public enum CounterPeriod
    {
        AllTime,
        Day,
        Week,
        Month,
        Quarter,
        Year,
        WeekBegin,
        MonthBegin
    }
}
