namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// Данные настройки не попадают в ревизию и не экспортируются между серверами
	/// </summary>
	public interface IDbRuntimeSettings
	{
		/// <summary>
		/// This setting stays local and is not exported between servers.
		/// </summary>
		bool ForceIndexUsageForPostgres { get; }
	}
}
