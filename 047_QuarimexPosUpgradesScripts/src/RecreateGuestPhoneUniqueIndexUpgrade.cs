using jalneLio.Common.DBManagement;
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class RecreateGuestPhoneUniqueIndexUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        public override string Code => base.Code + "v1";

        protected override void UpgradeAfterSchemaUpdated()
        {
            // The old index goes first so that marking duplicates dirty cannot collide with it,
            // and it is rebuilt below with a dirty filter.
            DropIndexSafe("UNQ_Guest_Phone", "Guest");

            //нужно перевести все гости с одинаковыми телефонами в состояние dirty, чтоб они перезагрузились из сервера
            CurrentSessionManager.RunTransacted(session => 
            {
                // Every guest sharing a phone with another row is marked dirty, so it
                // drops out of the unique filter below.
                session.CreateSQLQuery(@"update Guest set IsDirty = 1 where Phone in (
select Phone from Guest
where Phone is not null
group by Phone
having count(1) > 1
)").ExecuteUpdate();
            });

            // Dirty or deleted rows may repeat a phone; live clean rows must hold unique phones or
            // creation fails.
            CreateIndexIncludeColumns("UNQ_Guest_Phone", "Guest", true, new[] { "Phone" }, null, "Phone IS NOT NULL AND IsDirty = 0 AND isDeleted = 0");
        }
    }
}
