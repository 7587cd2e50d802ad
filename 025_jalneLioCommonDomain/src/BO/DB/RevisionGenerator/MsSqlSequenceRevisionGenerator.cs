/*
 * Takes revisions from the SQL Server sequence Seq_Revision. Each call opens a new connection from
 * the stored connection string. A lock makes callers take turns, and each value is stored in
 * MaxGivenRevision before it is returned.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace jalneLio.Common.Domain.BO.DB.RevisionGenerator
{
    public sealed class MsSqlSequenceRevisionGenerator : IRevisionGenerator
    {
        private readonly string connectionString;

        private readonly object syncObj = new object();

        public MsSqlSequenceRevisionGenerator(string connectionString)
        {
            // Empty and null strings are both rejected, and both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString");
            }
            this.connectionString = connectionString;
        }

        #region Implementation of IRevisionGenerator

        public long GetNewRevision()
        {
            lock (syncObj)
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT NEXT VALUE FOR Seq_Revision";
                        command.CommandType = CommandType.Text;
                        // Unboxing to long works only when the sequence yields bigint. An
                        // int-typed sequence would throw InvalidCastException here.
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
