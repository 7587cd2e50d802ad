/*
 * An exception for failures of the SQLite text parser. The two-argument form appends a newline,
 * "Source: " and the SQL being parsed.
 */
using System;

namespace daldeZa.SQLite
{
    class SqliteParsingException : Exception
    {
        public SqliteParsingException(string message)
            : base(message)
        {
        }

        public SqliteParsingException(string message, string sourceSql)
            : base(message + Environment.NewLine + "Source: " + sourceSql)
        {
        }
    }
}
