/*
 * Configures a SQL Server factory from a connection string and a master connection string, passing
 * null as the third configuration value, and supplies its own revision generator. The generator is
 * created on the first GetRevisionGenerator call, resolving the "sessionManager" instance from the
 * service locator at that moment instead of at construction.
 */
using System;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;


namespace daldeZa.MsSql
{
    public class MsSqlForPosSpecificFactory : MsSqlSpecificFactory
    {
        private readonly Lazy<IRevisionGenerator> revisionGeneratorHolder;

        public MsSqlForPosSpecificFactory(string connectionString, string masterConnectionString, bool isTestEnvironment)
            : base(new DatabaseConfigContainer(connectionString, masterConnectionString, null), isTestEnvironment)
        {
            // With its default mode, Lazy<T> builds the generator once, even under concurrent
            // calls, and returns that same instance afterwards.
            revisionGeneratorHolder =
                new Lazy<IRevisionGenerator>(
                    () =>
                    new MsSqlWithMemoryStoringRevisionGenerator(CommonServiceLocator.ServiceLocator.Current.GetInstance<ISessionManager>("sessionManager"),
                                                          MetaTablesHelper, ConnectionStringHelper));
        }

        public override IRevisionGenerator GetRevisionGenerator()
        {
            return revisionGeneratorHolder.Value;
        }
    }
}
