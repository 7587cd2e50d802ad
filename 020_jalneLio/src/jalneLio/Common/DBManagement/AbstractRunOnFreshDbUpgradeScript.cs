/*
 * Base for index-creating upgrade scripts that also run on a fresh database.
 */
using jalneLio.Common.Domain.DAL;


namespace jalneLio.Common.DBManagement
{
	public abstract class AbstractRunOnFreshDbUpgradeScript : AbstractUpgradeScriptWithIndexCreate
	{
		public sealed override bool RunOnFreshDb {
			get { return true; }
		}
	}
}
