namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// The upgrade scripts of one database, in the order they run.
	/// </summary>
	public interface IUpgradesRegistry
	{
		/// <summary>
		/// Run at every upgrade, before the recorded scripts.
		/// </summary>
		IUpgradeScript[] AlwaysRunnableAtStartUpgradeScripts { get; }

		/// <summary>
		/// Each run once per database.
		/// </summary>
		IUpgradeScript[] UpgradeScripts { get; }

		/// <summary>
		/// Run at every upgrade, after the recorded scripts.
		/// </summary>
		IUpgradeScript[] AlwaysRunnableAtFinishUpgradeScripts { get; }
	}
}
