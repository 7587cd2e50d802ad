/*
 * Rebuilds the unique index UNQ_Guest_MainServerId_NOTNULL so that it covers only rows with a
 * non-null MainServerId and IsDirty = 0; it also runs on a fresh database.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class GuestMainServerIdNotNullIndexUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        public override string Code => "GuestMainServerIdNotNullIndexV2Upgrade";

        protected override void UpgradeAfterSchemaUpdated()
        {
            // The old index is dropped first so that the create below applies the current filter.
            if (IndexExists("UNQ_Guest_MainServerId_NOTNULL"))
                DropIndex("UNQ_Guest_MainServerId_NOTNULL", "Guest");

            CurrentSessionManager.RunTransacted(session =>
            {
                CreateIndexIncludeColumns("UNQ_Guest_MainServerId_NOTNULL", "Guest", true, new[] { "MainServerId" }, null, "MainServerId IS NOT NULL AND IsDirty = 0");
            });
        }
    }
}
