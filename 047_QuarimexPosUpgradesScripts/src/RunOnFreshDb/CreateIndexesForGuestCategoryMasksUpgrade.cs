/*
 * Only opts into running on fresh databases, and overrides no upgrade step itself.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	[UpgradeScript(IsSystem = false)]
    internal sealed class CreateIndexesForGuestCategoryMasksUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;
    }
}
