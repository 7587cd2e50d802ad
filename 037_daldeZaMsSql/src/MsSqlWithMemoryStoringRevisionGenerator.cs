using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;

namespace daldeZa.MsSql
{
	/// <summary>
	/// Takes revisions from the Seq_Revision sequence where the database has it, else from the
	/// DbRevision identity table, and keeps the last revision given out in memory.
	/// </summary>
	public sealed class MsSqlWithMemoryStoringRevisionGenerator : IRevisionGenerator
	{
		private const string SequenceName = "Seq_Revision";

		private readonly Lazy<IRevisionGenerator> generatorHolder;

		public MsSqlWithMemoryStoringRevisionGenerator(ISessionManager sessionManager, IMetaTablesHelper metaTablesHelper,
			IConnectionStringHelper connectionStringHelper)
		{
			generatorHolder = new Lazy<IRevisionGenerator>(() =>
				sessionManager.CallTransacted(session => metaTablesHelper.SequenceExists(session, SequenceName))
					? new MsSqlSequenceRevisionGenerator(connectionStringHelper.GetConnectionString())
					: (IRevisionGenerator)new MsSqlIdentityRevisionGenerator(sessionManager));
		}

		public long GetNewRevision()
		{
			var revision = generatorHolder.Value.GetNewRevision();
			MaxGivenRevision = revision;
			return revision;
		}

		public long? MaxGivenRevision { get; private set; }
	}
}
