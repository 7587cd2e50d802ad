/*
 * Alias name and join type for one association path, with the join defaulting to inner.
 */
namespace jalneLio.Common.Hibernate.Converters {
    using NHibernate.SqlCommand;

	public class HibernateAliasItem {
		public string Name { get; }
		public JoinType JoinType { get; }

		public HibernateAliasItem(string name, JoinType joinType = JoinType.InnerJoin) {
			Name = name;
			JoinType = joinType;
		}
	}
}
