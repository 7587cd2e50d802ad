namespace jalneLio.Common.Hibernate.Converters
{
	using System.Collections.Generic;
	using NHibernate.Criterion;

	/// <summary>
	/// Контекст конвертации фильтров.
	/// </summary>
	public class FilterSetToHibernateConverterContext
	{
		/// <summary>
		/// Критерии.
		/// </summary>
		public Junction Criterions { get; set; }
		/// <summary>
		/// Сортировка по умолчанию.
		/// </summary>
		public Order DefaultOrder { get; set; }
		/// <summary>
		/// Альяссы.
		/// </summary>
		public Dictionary<string, HibernateAliasItem> Aliases { get; set; } = new Dictionary<string, HibernateAliasItem>();
		/// <summary>
		/// Мапинг.
		/// </summary>
		public Dictionary<string, HibernateMappingItem> Mapping { get; set; } = new Dictionary<string, HibernateMappingItem>();
		/// <summary>
		/// Сортировки.
		/// </summary>
		public List<Order> Orders { get; set; } = new List<Order>();
	}
}
