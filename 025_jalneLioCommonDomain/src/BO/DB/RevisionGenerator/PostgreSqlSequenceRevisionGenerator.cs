/*
 * Takes revisions from the PostgreSQL sequence seq_revision with nextval. Each call gets a new
 * connection that the supplied factory builds from the stored connection string. A lock makes
 * callers take turns, and each value is kept in MaxGivenRevision.
 */
using System;
using System.Data;

namespace jalneLio.Common.Domain.BO.DB.RevisionGenerator
{
	public sealed class PostgreSqlSequenceRevisionGenerator : IRevisionGenerator
	{
		private readonly string connectionString;
		/// <summary>
		/// Turns the connection string into a provider connection, so this class names no driver
		/// type.
		/// </summary>
		private readonly Func<string, IDbConnection> getConnection;

		private readonly object syncObj = new object();

		public PostgreSqlSequenceRevisionGenerator(string connectionString, Func<string, IDbConnection> getConnection)
		{
			if (string.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentNullException("connectionString");
			}
			this.connectionString = connectionString;
			this.getConnection = getConnection;
		}

		#region Implementation of IRevisionGenerator

		public long GetNewRevision()
		{
			lock (syncObj)
			{
				using (IDbConnection connection = getConnection.Invoke(connectionString))
				{
					connection.Open();
					using (IDbCommand command = connection.CreateCommand())
					{
						command.CommandText = "SELECT nextval('seq_revision');";
						command.CommandType = CommandType.Text;
						MaxGivenRevision = (long) command.ExecuteScalar();
						return MaxGivenRevision.Value;
					}
				}
			}
		}

		public long? MaxGivenRevision { get; private set; }

		#endregion
	}
}
