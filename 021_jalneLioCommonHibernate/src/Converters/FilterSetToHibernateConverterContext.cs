/*
 * Settings for FilterSetToHibernateConverter. Aliases map association paths to alias names and
 * joins, and Mapping maps client field names to properties. Orders override client sortings, and
 * DefaultOrder is the fallback.
 */
namespace jalneLio.Common.Hibernate.Converters {
    using System.Collections.Generic;
    using NHibernate.Criterion;

    public class FilterSetToHibernateConverterContext {
        public Junction Criterions { get; set; }
        public Order DefaultOrder { get; set; }
        public Dictionary<string, HibernateAliasItem> Aliases { get; set; } = new Dictionary<string, HibernateAliasItem>();
        public Dictionary<string, HibernateMappingItem> Mapping { get; set; } = new Dictionary<string, HibernateMappingItem>();
        public List<Order> Orders { get; set; } = new List<Order>();
    }
}
