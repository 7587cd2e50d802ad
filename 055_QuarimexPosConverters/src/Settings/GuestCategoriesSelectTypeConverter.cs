using System;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

namespace Quarimex.Pos.Converters.Settings
{
	public static class GuestCategoriesSelectTypeConverter
	{
		/// <summary>
		/// Despite its name this converts a server value into the domain enum.
		/// </summary>
		internal static Domain.GuestCategoriesSelectType ToApiDto(this GuestCategoriesSelectType guestCategoriesSelectType)
		{
			switch (guestCategoriesSelectType)
			{
				case GuestCategoriesSelectType.No:
					return Domain.GuestCategoriesSelectType.No;
				case GuestCategoriesSelectType.GlobalCategories:
					return Domain.GuestCategoriesSelectType.GlobalCategories;
				case GuestCategoriesSelectType.UserCategories:
					return Domain.GuestCategoriesSelectType.UserCategories;
				default:
					// A server value added without a case here stops conversion instead of being
					// mapped to a default.
					throw new ArgumentOutOfRangeException(string.Format("Unexpected guestCategoriesSelectType: {0}", guestCategoriesSelectType));
			}
		}
	}
}
