/*
 * Holds three connection strings, set once in the constructor and exposed read-only: a main one, a
 * master one and one for Quartz. Nothing here checks or parses them.
 */
namespace jalneLio.Common.Hibernate
{
    public class DatabaseConfigContainer
    {
        public DatabaseConfigContainer(string connectionString, string masterConnectionString, string quartzConnectionString)
        {
            ConnectionString = connectionString;
            MasterConnectionString = masterConnectionString;
            QuartzConnectionString = quartzConnectionString;
        }

        public string ConnectionString { get; }
        public string MasterConnectionString { get; }
        public string QuartzConnectionString { get; }
    }
}
