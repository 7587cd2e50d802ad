/*
 * Bridges POS scripts to IUpgradeScriptWithBefore: BeforeUpgradeByOrm only calls
 * UpgradeBeforeSchemaUpdated, and subclasses skip fresh databases unless they override
 * RunOnFreshDb.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal abstract class AbstractPosUpgradeScriptWithBefore : AbstractPosUpgradeScript, IUpgradeScriptWithBefore
    {
        public override bool RunOnFreshDb => false;

        public void BeforeUpgradeByOrm()
        {
            UpgradeBeforeSchemaUpdated();
        }

        protected abstract void UpgradeBeforeSchemaUpdated();
    }
}
