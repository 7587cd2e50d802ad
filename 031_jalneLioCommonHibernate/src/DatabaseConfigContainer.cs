namespace jalneLio.Common.Hibernate
{
    /// <summary>
    /// Контейнер со строками соединения
    /// </summary>
    public class DatabaseConfigContainer
    {
        /// <summary>
        /// Строка соединения для основной базы
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        /// Строка соединения для мастер-базы
        /// </summary>
        public string MasterConnectionString { get; }

        /// <summary>
        /// Строка соединения для базы, которую использует Quartz
        /// </summary>
        public string QuartzConnectionString { get; }

        /// <summary>
        /// Holds the three strings as given, with no checks; null or empty values are kept and
        /// passed on to whoever reads them.
        /// </summary>
        public DatabaseConfigContainer(string connectionString, string masterConnectionString, string quartzConnectionString)
        {
            ConnectionString = connectionString;
            MasterConnectionString = masterConnectionString;
            QuartzConnectionString = quartzConnectionString;
        }
    }
}
