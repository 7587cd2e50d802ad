/*
 * Base for POS scripts that need a step before the ORM updates the schema. BeforeUpgradeByOrm just
 * forwards to the subclass hook, and RunOnFreshDb is false for all of them.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal abstract class AbstractPosUpgradeScriptWithBefore : AbstractPosUpgradeScript, IUpgradeScriptWithBefore
  {
    protected abstract void UpgradeBeforeSchemaUpdated();

    public override bool RunOnFreshDb => false;

    public void BeforeUpgradeByOrm()
    {
      this.UpgradeBeforeSchemaUpdated();
    }
  }
}
