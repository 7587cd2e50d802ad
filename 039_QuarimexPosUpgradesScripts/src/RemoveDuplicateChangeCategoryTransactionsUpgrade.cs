namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class RemoveDuplicateChangeCategoryTransactionsUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => $"{base.Code}v2";

        protected override void UpgradeAfterSchemaUpdated()
        {
            // Within each discriminator, guest and category, all but one unexported row are marked
            // exported, so one of each duplicate is still sent. Which one is kept is arbitrary
            // because the order is by null.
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
