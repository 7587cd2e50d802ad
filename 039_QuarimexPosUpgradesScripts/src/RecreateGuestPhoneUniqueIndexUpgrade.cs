/*
 * Rebuilds UNQ_Guest_Phone, also on a fresh database. The old index is dropped if it exists, and
 * guests with duplicated phones are flagged dirty in one transaction. The index is then recreated
 * over non-null phones of rows that are neither dirty nor deleted.
 */
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class RecreateGuestPhoneUniqueIndexUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        public override string Code => $"{base.Code}v1";

        protected override void UpgradeAfterSchemaUpdated()
        {
            DropIndexSafe("UNQ_Guest_Phone", "Guest");

            CurrentSessionManager.RunTransacted(session =>
            {
                // Every guest sharing a phone with another row is flagged dirty so the unique
                // index below skips it.
                session.CreateSQLQuery(@"update Guest set IsDirty = 1 where Phone in (
select Phone from Guest
where Phone is not null
group by Phone
having count(1) > 1
)")
                    .ExecuteUpdate();
            });
            
            // This must follow the dirty update, because a unique index over still-duplicated
            // phones could not be built.
            CreateIndexIncludeColumns("UNQ_Guest_Phone", "Guest", true, new[] { "Phone" }, null, "Phone IS NOT NULL AND IsDirty = 0 AND isDeleted = 0");
        }
    }
}
