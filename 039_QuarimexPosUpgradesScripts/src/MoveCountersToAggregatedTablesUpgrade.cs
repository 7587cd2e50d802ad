/*
 * Folds per-period counter rows into the wide V2 tables after the schema update, then drops the
 * old tables, all in one native batch. For guests, the Period 0 row supplies AllTimeValue and
 * Revision, and Periods 1 to 5 fill the day to year values. For user wallets, Period 1 supplies
 * DayValue and Revision, and Periods 6 and 7 give the week and month begin values. The joins are
 * inner, so a pair missing any one period is not copied. The third insert adds zeroed rows for
 * Metric 0 wallet counters that the second insert skipped.
 */
using System.Linq;
using Quarimex.Pos.Upgrades;

namespace Quarimex.Pos.Upgrades.Scripts {
    internal sealed class MoveCountersToAggregatedTablesUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // Every new row gets its Id from NEWID() and its UpdateTime from GETDATE(), so old row
            // ids are not carried over.
            CurrentSessionManager.ExecuteNativeUpdate(
@"
insert into GuestCounterNumV2 (Id, Revision, GuestId, Metric, AllTimeValue, DayValue, WeekValue, MonthValue, QuarterValue, YearValue, UpdateTime)
select NEWID(), gcAllTime.Revision, gcAllTime.GuestId, gcAllTime.Metric, gcAllTime.Value, gcDay.Value, gcWeek.Value, gcMonth.Value, gcQuarter.Value, gcYear.Value, GETDATE()
from GuestCounterNum gcAllTime 
join GuestCounterNum gcDay      on gcAllTime.GuestId = gcDay.GuestId        and gcAllTime.Metric = gcDay.Metric     and gcDay.Period = 1
join GuestCounterNum gcWeek     on gcAllTime.GuestId = gcWeek.GuestId       and gcAllTime.Metric = gcWeek.Metric    and gcWeek.Period = 2
join GuestCounterNum gcMonth    on gcAllTime.GuestId = gcMonth.GuestId      and gcAllTime.Metric = gcMonth.Metric   and gcMonth.Period = 3
join GuestCounterNum gcQuarter  on gcAllTime.GuestId = gcQuarter.GuestId    and gcAllTime.Metric = gcQuarter.Metric and gcQuarter.Period = 4
join GuestCounterNum gcYear     on gcAllTime.GuestId = gcYear.GuestId       and gcAllTime.Metric = gcYear.Metric    and gcYear.Period = 5
where gcAllTime.Period = 0;

insert into UserWalletCounterNumV2 (Id, Revision, UserWalletId, Metric, DayValue, WeekBeginValue, MonthBeginValue, UpdateTime)
select NEWID(), uwcDay.Revision, uwcDay.UserWalletId, uwcDay.Metric, uwcDay.Value, uwcWeek.Value, uwcMonth.Value, GETDATE()
from UserWalletCounterNum uwcDay
join UserWalletCounterNum uwcWeek   on uwcDay.UserWalletId = uwcWeek.UserWalletId   and uwcDay.Metric = uwcWeek.Metric   and uwcWeek.Period = 6
join UserWalletCounterNum uwcMonth  on uwcDay.UserWalletId = uwcMonth.UserWalletId  and uwcDay.Metric = uwcMonth.Metric  and uwcMonth.Period = 7
where uwcDay.Period = 1;

insert into UserWalletCounterNumV2 (Id, Revision, UserWalletId, Metric, DayValue, WeekBeginValue, MonthBeginValue, UpdateTime)
select NEWID(), uwcDay.Revision, uwcDay.UserWalletId, uwcDay.Metric, 0, 0, 0, GETDATE()
from UserWalletCounterNum uwcDay
left join UserWalletCounterNumV2 uwcDay2 on uwcDay.UserWalletId = uwcDay2.UserWalletId and uwcDay.Metric = uwcDay2.Metric
where uwcDay.Period = 1 and uwcDay.Metric = 0 and uwcDay2.Id is null;

DROP table GuestCounterNum;
DROP table UserWalletCounterNum;
");
        }
    }
}
