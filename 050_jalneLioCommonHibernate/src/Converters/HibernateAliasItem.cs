namespace jalneLio.Common.Hibernate.Converters
{
	using NHibernate.SqlCommand;

	/// <summary>
	/// Альяс для хибернейта.
	/// </summary>
	public class HibernateAliasItem
	{
		/// <summary>
		/// Название.
		/// </summary>
		public string Name { get; }
		/// <summary>
		/// Тип присоединения.
		/// </summary>
		public JoinType JoinType { get; }
		/// <summary>
		/// Инициализация <see cref="HibernateAliasItem"/>.
		/// </summary>
		/// <param name="name">Название.</param>
		/// <param name="joinType">Тип присоединения.</param>
		public HibernateAliasItem(string name, JoinType joinType = JoinType.InnerJoin)
		{
			// Join defaults to inner, which drops root rows that have no joined entity.
			this.Name = name;
			this.JoinType = joinType;
		}
	}
}
