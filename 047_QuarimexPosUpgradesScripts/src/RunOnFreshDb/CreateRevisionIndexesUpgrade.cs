/*
 * Creates a single-column Revision index on each of Guest, GuestCounterNumV2,
 * UserWalletCounterNumV2 and Certificate, on fresh databases as well. Unlike its neighbours, its
 * UpgradeScript attribute sets no IsSystem value.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript]
    internal sealed class CreateRevisionIndexesUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb { get { return true; } }

        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateIndex("IDX_Guest_Revision", "Guest", false, false, "Revision");
            CreateIndex("IDX_GuestCounterNumV2_Revision", "GuestCounterNumV2", false, false, "Revision");
            CreateIndex("IDX_UserWalletCounterNumV2_Revision", "UserWalletCounterNumV2", false, false, "Revision");
            CreateIndex("IDX_Certificate_Revision", "Certificate", false, false, "Revision");
        }
    }
}
