/*
 * Takes each revision from an identity column. Inside one transaction it empties DbRevision,
 * inserts a default row and reads @@IDENTITY. The counter keeps growing because DELETE does not
 * reseed it. A lock makes callers take turns.
 */
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace jalneLio.Common.Domain.BO.DB.RevisionGenerator
{
	public sealed class MsSqlIdentityRevisionGenerator : IRevisionGenerator
	{
		private readonly ISessionManager sessionManager;
		private readonly object syncObj = new object();

		public MsSqlIdentityRevisionGenerator(ISessionManager sessionManager)
		{
			this.sessionManager = sessionManager;
		}

		#region Implementation of IRevisionGenerator

		public long GetNewRevision()
		{
			lock (syncObj)
			{
				return sessionManager.CallTransacted(session =>
				{
					var insertSql = "DELETE FROM DbRevision;\r\nINSERT INTO DbRevision DEFAULT VALUES;\r\nSELECT @@IDENTITY";
					// Convert.ToInt64 turns the numeric @@IDENTITY result into a long.
					MaxGivenRevision = System.Convert.ToInt64(session.CreateSQLQuery(insertSql)
						.UniqueResult());
					return MaxGivenRevision.Value;
				});
			}
		}

		public long? MaxGivenRevision { get; private set; }

		#endregion
	}
}
