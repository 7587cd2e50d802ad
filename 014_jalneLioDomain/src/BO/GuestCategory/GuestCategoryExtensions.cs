/*
 * Treats a guest category as active only when its Status is Active; any other status returns
 * false.
 */
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO.GuestCategory
{
	public static class GuestCategoryExtensions
	{
		public static bool IsActive(this IGuestCategory category)
		{
			return category.Status == GuestCategoryStatus.Active;
		}
	}
}
