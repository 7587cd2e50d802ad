namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// Конфигурации подключений к БД.
	/// </summary>
	public class DatabaseConfigContainer
	{
		/// <summary>
		/// Строка подключения.
		/// </summary>
		public string ConnectionString { get; }
		/// <summary>
		/// Строка подключения к БД master.
		/// </summary>
		public string MasterConnectionString { get; }
		/// <summary>
		/// Строка подключения к БД Quartz jobs (может быть пустой если бд не сконфигурирована)
		/// </summary>
		public string QuartzConnectionString { get; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public DatabaseConfigContainer(string connectionString, string masterConnectionString, string quartzConnectionString)
		{
			// Values are stored as given with no checks, so a null or empty Quartz string reaches
			// callers unchanged and they must handle it.
			ConnectionString = connectionString;
			MasterConnectionString = masterConnectionString;
			QuartzConnectionString = quartzConnectionString;
		}
	}
}
