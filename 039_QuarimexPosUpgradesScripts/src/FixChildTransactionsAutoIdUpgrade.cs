/*
 * Finds child transactions whose parent has a larger AutoId. It deletes them and their
 * exchange-state rows, then reinserts them ordered by CreatedOn, so the table assigns them new
 * AutoId values. Copies are held in temp tables.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class FixChildTransactionsAutoIdUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      // AutoId is dropped from #tmp so "select *" supplies every column except AutoId for the
      // table to fill. Exchange-state rows are deleted before their transactions and reinserted
      // after them.
      this.CurrentSessionManager.ExecuteNativeUpdate(
        @"
SELECT t.*
INTO #tmp
FROM [Transaction] t
where t.ParentTransaction is not null 
	and exists 
	(select top 1 * from [Transaction] 
	where Id = t.ParentTransaction
		and AutoId > t.AutoId)

SELECT tes.*
INTO #tmpTes
FROM [TransactionExchangeState] tes
where tes.Id in (select Id from #tmp)

alter table #tmp drop column AutoId

if exists (select top 1 * from #tmp)
begin
	delete 
	from TransactionExchangeState 
	where Id in (select Id from #tmpTes)

	delete 
	from [Transaction]
	where Id in (select Id from #tmp)

	insert into [Transaction]
	select * from #tmp
	order by CreatedOn

	insert into TransactionExchangeState
	select * from #tmpTes
end

drop table #tmp
drop table #tmpTes
");
    }
  }
}
