using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Host
{
	/// <summary>
	/// Кеш, зависимый от невыгруженных заказов
	/// </summary>
	internal interface IOrderDependentCache
	{
		/// <summary>
		/// Drops the cached entries for one request; Reset clears the whole cache.
		/// </summary>
		void Remove(IOrderDependentPosCacheRequest request);
		void Reset();
	}
}
