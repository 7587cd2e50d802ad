using jalneLio.Common.DBManagement;
using jalneLio.Common.Enums;
using jalneLio.Common.Object;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class CreateCustomCounterSettingsPeriodUniqueConstraintUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            // Period must lie between the Day and Lifetime enum values inclusive, so enum order
            // must keep those at the ends.
            CreateCheckConstraint(
                "CNS_CustomCounterSettings_Period",
                "CustomCounterSettings",
                string.Format("{0} >= {1} AND {2} <= {3}", "Period", (int)CustomCounterPeriod.Day, "Period", (int)CustomCounterPeriod.Lifetime)
            );
        }
    }
}
