/*
 * Base for upgrade scripts that need work before the schema update; these never run on a fresh
 * database.
 */
using jalneLio.Common.Domain.DAL;


namespace jalneLio.Common.DBManagement {
	public abstract class AbstractUpgradeScriptWithBefore : AbstractUpgradeScript, IUpgradeScriptWithBefore {

		protected abstract void UpgradeBeforeSchemaUpdated();


		public sealed override bool RunOnFreshDb {
			get { return false; }
		}

		public void BeforeUpgradeByOrm() {
			UpgradeBeforeSchemaUpdated();
		}
	}
}
