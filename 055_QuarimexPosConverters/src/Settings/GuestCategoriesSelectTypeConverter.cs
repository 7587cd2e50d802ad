/*
 * Maps the common GuestCategoriesSelectType enum onto the Domain enum of the same name, member by
 * member, so each of the three known values has a direct counterpart.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using GuestCategoriesSelectType = jalneLio.Common.Enums.GuestCategoriesSelectType;

namespace Quarimex.Pos.Converters.Settings
{
	public static class GuestCategoriesSelectTypeConverter
	{
		internal static Domain.GuestCategoriesSelectType ToApiDto(this GuestCategoriesSelectType guestCategoriesSelectType)
		{
			switch (guestCategoriesSelectType)
			{
				case GuestCategoriesSelectType.All:
					return Domain.GuestCategoriesSelectType.All;
				case GuestCategoriesSelectType.OnlySelected:
					return Domain.GuestCategoriesSelectType.OnlySelected;
				case GuestCategoriesSelectType.AllExceptSelected:
					return Domain.GuestCategoriesSelectType.AllExceptSelected;
				default:
					// Any other value, such as an undefined integer cast to the enum, throws
					// instead of falling back to a default, so a new enum member needs its own
					// case here.
					throw new ArgumentOutOfRangeException(string.Format("Unexpected guestCategoriesSelectType: {0}", guestCategoriesSelectType));
			}
		}
	}
}
