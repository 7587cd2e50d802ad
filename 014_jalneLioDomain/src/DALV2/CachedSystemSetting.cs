/*
 * Caches a named system setting as its identifier, its name and its raw JSON value. The projection
 * aliases match the property names.
 */
using NHibernate.Mapping;

namespace jalneLio.Domain.DALV2
{
    public class CachedSystemSetting : CachedEntity<BO.SystemSetting>, DAL.ISystemSetting
    {
        public static readonly NHibernate.Criterion.IProjection Projection = Common.Hibernate.NHibernateExtensions.CachingProjectionList.Create()
            .Add(NHibernate.Criterion.Projections.Property<BO.SystemSetting>(x => x.Id), nameof(Id))
            .Add(NHibernate.Criterion.Projections.Property<BO.SystemSetting>(x => x.JsonValue), nameof(JsonValue))
            .Add(NHibernate.Criterion.Projections.Property<BO.SystemSetting>(x => x.Name), nameof(Name))
            ;
        protected CachedSystemSetting()
        {
        }

        /// <summary>
        /// Kept as the unparsed JSON string; nothing here deserializes or checks it.
        /// </summary>
        public string JsonValue { get; private set; }
        public string Name { get; private set; }
    }
}
