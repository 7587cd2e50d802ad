namespace jalneLio.Common.Hibernate.Converters
{
	using System;

	/// <summary>
	/// Мапинг для хибернейта.
	/// </summary>
	public class HibernateMappingItem
	{
		/// <summary>
		/// Название.
		/// </summary>
		public string Name { get; }
		/// <summary>
		/// Тип.
		/// </summary>
		public Type Type { get; }
		/// <summary>
		/// Инициализация <see cref="HibernateMappingItem"/>.
		/// </summary>
		/// <param name="name">Название.</param>
		/// <param name="type">Тип.</param>
		public HibernateMappingItem(string name, Type type = null)
		{
			// A null type means filter values are passed through without conversion in
			// GetCriterion.
			this.Name = name;
			this.Type = type;
		}
		/// <summary>
		/// Неявное преобразование названия в <see cref="HibernateMappingItem"/>.
		/// </summary>
		/// <param name="name">Название.</param>
		/// <returns>Возвращает конвертируемое значение.</returns>
		public static implicit operator HibernateMappingItem(string name)
		{
			return new HibernateMappingItem(name);
		}
	}
}
