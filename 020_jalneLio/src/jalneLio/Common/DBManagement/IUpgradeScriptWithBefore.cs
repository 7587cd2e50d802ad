namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// An upgrade script with a step that runs before the ORM schema update.
	/// </summary>
	public interface IUpgradeScriptWithBefore : IUpgradeScript
	{
		void BeforeUpgradeByOrm();
	}
}
