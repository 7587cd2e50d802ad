/*
 * Describes one foreign key: its name, the table and column that hold it, the table and column it
 * references, and an optional modify date. The public constructor sets every value, and only
 * subclasses can change them later.
 */
using System;

namespace jalneLio.Common.Domain
{
    public class ForeignKeyInfo
    {
        /// <summary>
        /// Leaves every property null. Only derived types can call it.
        /// </summary>
        protected ForeignKeyInfo()
        {
        }

        public ForeignKeyInfo(string fkName, string tableName, string columnName, string referencedTableName, string referencedColumnName, DateTime? modifyDate)
        {
            FkName = fkName;
            TableName = tableName;
            ColumnName = columnName;
            ReferencedTableName = referencedTableName;
            ReferencedColumnName = referencedColumnName;
            ModifyDate = modifyDate;
        }

        public string FkName { get; protected set; }
        public string TableName { get; protected set; }
        public string ColumnName { get; protected set; }

        public string ReferencedTableName { get; protected set; }
        public string ReferencedColumnName { get; protected set; }

        public DateTime? ModifyDate { get; protected set; }
    }
}
