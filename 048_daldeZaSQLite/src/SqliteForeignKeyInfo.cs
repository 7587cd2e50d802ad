/*
 * Three settable strings that name a foreign key's parent table, its parent column and the
 * referencing column.
 */
namespace daldeZa.SQLite
{
    public class SqliteForeignKeyInfo
    {
        public string ParentTable { get; set; }

        public string ParentColumn { get; set; }

        public string FkColumn { get; set; }
    }
}
