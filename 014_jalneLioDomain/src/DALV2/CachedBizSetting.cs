/*
 * Holds a read-only snapshot of a BizSetting with its Id, Description, JsonValue and Name, each
 * taken from the static projection under an alias equal to the nameof of the matching property
 * here.
 */
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;
using NHibernate.Transform;
using static jalneLio.Common.Hibernate.NHibernateExtensions;

namespace jalneLio.Domain.DALV2
{
	public class CachedBizSetting : CachedEntity<BizSetting>, IBizSetting
	{
		/// <summary>
		/// Используется при выборке с помощью NoTracking.
		/// </summary>
		public static readonly IProjection Projection = CachingProjectionList.Create()
			.Add(Projections.Property<BizSetting>(x => x.Id), nameof(Id))
			.Add(Projections.Property<BizSetting>(x => x.Description), nameof(Description))
			.Add(Projections.Property<BizSetting>(x => x.JsonValue), nameof(JsonValue))
			.Add(Projections.Property<BizSetting>(x => x.Name), nameof(Name));

		protected CachedBizSetting() { }

		public string Description { get; private set; }

		/// <summary>
		/// Kept as the raw string from the source, and nothing in this class parses it.
		/// </summary>
		public string JsonValue { get; private set; }

		public string Name { get; private set; }

	} // CachedBizSetting
}
