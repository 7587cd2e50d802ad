using jalneLio.Common.DBManagement;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class CreateCustomCounterSettingsPeriodUniqueConstraintUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            // Period must lie between the Custom0 and Custom4 values inclusive, so enum order
            // must keep the custom periods together.
            CreateCheckConstraint(
                "CNS_CustomCounterSettings_Period",
                "CustomCounterSettings",
                string.Format("{0} >= {1} AND {2} <= {3}", "Period", (int)CounterPeriod.Custom0, "Period", (int)CounterPeriod.Custom4)
            );
        }
    }
}
