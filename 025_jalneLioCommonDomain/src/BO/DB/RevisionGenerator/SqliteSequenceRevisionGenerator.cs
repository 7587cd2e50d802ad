/*
 * Emulates a sequence in SQLite with the one-row table seq_revision. Each call raises its Revision
 * column by one and reads it back, on a new connection from the supplied factory. On the first
 * call the table is created with 0 if it is absent, so the first revision returned is 1. A lock
 * makes callers take turns and also guards the isInitialized flag.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace jalneLio.Common.Domain.BO.DB.RevisionGenerator
{
	public sealed class SqliteSequenceRevisionGenerator : IRevisionGenerator
	{
		/// <summary>
		/// Set once the table is known to exist, so later calls skip the sqlite_master lookup.
		/// </summary>
		private bool isInitialized;
		private readonly string connectionString;
		private readonly Func<string, SQLiteConnection> getConnection;

		private readonly object syncObj = new object();

		public SqliteSequenceRevisionGenerator(string connectionString, Func<string, SQLiteConnection> getConnection)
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
				using (SQLiteConnection connection = getConnection.Invoke(connectionString))
				{
					connection.Open();

					if (!isInitialized)
						Initialize(connection);

					using (SQLiteCommand command = connection.CreateCommand())
					{
						command.CommandText = "UPDATE  seq_revision SET Revision = Revision + 1; SELECT Revision FROM seq_revision;";
						command.CommandType = CommandType.Text;
						MaxGivenRevision = (long) command.ExecuteScalar();
						return MaxGivenRevision.Value;
					}
				}
			}
		}

		private void Initialize(SQLiteConnection connection)
		{
			using (SQLiteCommand command = connection.CreateCommand())
			{
				command.CommandText = "select count(*) from sqlite_master where type = 'table' and name = 'seq_revision';";
				command.CommandType = CommandType.Text;
				long result = (long)command.ExecuteScalar();
				// A count of 1 means the table already exists, and 0 falls through to create it.
				// Any other count aborts with InvalidOperationException.
				if (result == 1)
				{
					isInitialized = true;
					return;
				}
				else if (result != 0)
				{
					throw new InvalidOperationException("Failed trying initialize revision generator;");
				}

				command.CommandText = "create table seq_revision (Revision BIGINT NOT NULL); INSERT INTO seq_revision VALUES (0);";
				command.CommandType = CommandType.Text;
				command.ExecuteNonQuery();

				isInitialized = true;
			}
		}

		public long? MaxGivenRevision { get; private set; }

		#endregion
	}
}
