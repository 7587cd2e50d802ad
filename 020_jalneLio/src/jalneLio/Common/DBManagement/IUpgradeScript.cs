using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// One database upgrade step, run once per database after the ORM schema update and recorded
	/// under its Code.
	/// </summary>
	public interface IUpgradeScript
	{
		string Code { get; }

		/// <summary>
		/// False: on a fresh database the script is only recorded as executed, not run.
		/// </summary>
		bool RunOnFreshDb { get; }

		void Init(ISessionManager sessionManager, IMetaTablesHelper metaTablesHelper, IDdlHelper ddlHelper,
			ISqlQueryHelper sqlQueryHelper, bool isRunningOnFreshDb);

		void AfterUpgradeByOrm();
	}
}
