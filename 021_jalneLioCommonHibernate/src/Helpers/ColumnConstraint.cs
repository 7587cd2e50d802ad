/*
 * Plain data holder pairing a table and column with a constraint name.
 */
namespace jalneLio.Common.Hibernate.Helpers
{
    public class ColumnConstraint
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string ConstraintName { get; set; }
    }
}
