using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class RemoveDuplicateChangeCategoryTransactionsUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "v2"; // версия v1 была ошибочно удалена, поэтому в базе её никто не запускал


        /// <summary>
        /// Marks every unexported SetGuestCategory or RemoveGuestCategory transaction beyond the
        /// first per type, guest and category as exported, so it is never sent.
        /// </summary>
        protected override void UpgradeAfterSchemaUpdated()
        {
            // все дубликациии смены категорий, которые мы отправили в облако

            CurrentSessionManager.ExecuteNativeUpdate(@"
update TransactionExchangeState set IsExported = 1
where Id in (select Id from(
    select t.Id, row_number() over(partition by dtype, GuestId, GuestCategoryId order by(select null)) row_num
from[Transaction] t
    join TransactionExchangeState tes on tes.Id = t.Id AND tes.IsExported = 0
where t.dtype = 'SetGuestCategory' or t.dtype = 'RemoveGuestCategory'
    ) dt
    where dt.row_num > 1)");
        }
    }
}
