/*
 * Plain holder pairing a constraint name with its table and column.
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
