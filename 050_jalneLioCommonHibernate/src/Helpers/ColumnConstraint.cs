/*
 * Plain data holder that names a constraint on a table column.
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
