using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// A consistency manager whose cache holds only the entities from CachingStartDate on.
	/// </summary>
	public interface IPartialConsistencyManager<TBase, TCached> : ICacheConsistencyManager<TBase, TCached>
		where TBase : class, IEntity
		where TCached : CachedEntity<TBase>
	{
		DateTimeOffset CachingStartDate { get; }
	}
}
