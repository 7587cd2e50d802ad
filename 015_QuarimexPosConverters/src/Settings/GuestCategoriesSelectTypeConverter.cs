/*
 * Converts the server settings' guest-category selection type into the domain
 * GuestCategoriesSelectType by member name, covering Any, Include and Exclude.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

namespace Quarimex.Pos.Converters.Settings
{
    public static class GuestCategoriesSelectTypeConverter
    {
        /// <summary>
        /// The input is the server contract type and the result is the domain enum. Because the
        /// method is internal, only code in this assembly can call it.
        /// </summary>
        internal static global::Quarimex.Pos.Domain.GuestCategoriesSelectType ToApiDto(this GuestCategoriesSelectType guestCategoriesSelectType)
        {
            switch (guestCategoriesSelectType) {
                case GuestCategoriesSelectType.Any:
                    return global::Quarimex.Pos.Domain.GuestCategoriesSelectType.Any;
                case GuestCategoriesSelectType.Include:
                    return global::Quarimex.Pos.Domain.GuestCategoriesSelectType.Include;
                case GuestCategoriesSelectType.Exclude:
                    return global::Quarimex.Pos.Domain.GuestCategoriesSelectType.Exclude;
                // Any unlisted value throws, and the value is included in the message text.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected guestCategoriesSelectType: {0}", guestCategoriesSelectType));
            }
        }
    }
}
