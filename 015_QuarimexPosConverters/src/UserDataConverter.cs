/*
 * Builds the user data contract from a domain guest, or only the birthday from a loyalty engine
 * guest, mapping sex through a private enum switch.
 */
using System;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;

namespace Quarimex.Pos.Converters
{
    public static class UserDataConverter
    {
        /// <summary> Конвертирование данных о пользователе.
        /// Если указан существущий телефон - отдаем телефон, если нет, то отдаем имя или "Anonymous"
        /// </summary>
        public static UserData ToDto(this Guest guest, Guest referrer)
        {
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }

            // A blank or whitespace-only phone becomes null, so it is neither sent nor used as a
            // display name.
            var phone = guest.Phone.IsNullOrWhiteSpace() ? null : guest.Phone;
            // A non-blank name wins; otherwise the phone is used, then the literal Anonymous. For
            // example, a blank name with phone 123 gives Name 123, and a guest with neither gets
            // Anonymous and a null phone.
            var name = !guest.Name.IsNullOrWhiteSpace() ? guest.Name : (!phone.IsNullOrWhiteSpace() ? phone : "Anonymous");

            // The referrer is converted with no referrer of its own, so the chain stops after one
            // level.
            var result = new UserData
                         {
                             Name = name,
                             LastName = guest.LastName,
                             Phone = phone,
                             Birthday = guest.Birthday,
                             Sex = ToDto(guest.Sex),
                             Referrer = referrer != null ? ToDto(referrer, null) : null
                         };

            return result;
        }

        public static UserData ToDto(this LoyaltyProgramEngine.Context.Guest guest)
        {
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }

            return new UserData { Birthday = guest.Birthday };
        }

        private static Contracts.Data.Sex ToDto(this Domain.BO.Sex sex)
        {
            switch (sex)
            {
                case Domain.BO.Sex.None:
                    return Contracts.Data.Sex.None;
                case Domain.BO.Sex.Male:
                    return Contracts.Data.Sex.Male;
                case Domain.BO.Sex.Female:
                    return Contracts.Data.Sex.Female;
                // An unlisted value throws instead of falling back to None.
                default:
                    throw new ArgumentOutOfRangeException("sex", sex, null);
            }
        }
    }
}
