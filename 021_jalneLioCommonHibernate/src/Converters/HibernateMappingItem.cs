/*
 * Mapped property name plus an optional type for value conversion. A plain string converts
 * implicitly into an item with no type.
 */
namespace jalneLio.Common.Hibernate.Converters {
	using System;

    public class HibernateMappingItem {
		public string Name { get; }
		public Type Type { get; }

		public HibernateMappingItem(string name, Type type = null) {
			Name = name;
			Type = type;
		}

		public static implicit operator HibernateMappingItem(string name) => new HibernateMappingItem(name);
	}
}
