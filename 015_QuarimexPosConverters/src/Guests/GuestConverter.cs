/*
 * Copies guest data between the POS domain Guest and the server synchronization Guest DTO.
 * ToApiDto builds the outgoing DTO and uses the NHibernate session to resolve the referrer's
 * main-server id. The two UpdateFromDto overloads apply incoming profile data and incoming
 * statistics onto an existing domain guest. Birthdays and order dates travel as "dd.MM.yyyy"
 * strings with invariant culture, formatted on the way out and parsed by GetDateTimeOrNull on the
 * way in.
 */
using System;
using System.Globalization;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using NHibernate;

namespace Quarimex.Pos.Converters.Guests
{
    public static class GuestConverter
    {
        public static Guest ToApiDto(this Domain.BO.Guest guest, ISession session)
        {
            // The factory takes the POS id and phone; every remaining field is assigned after it.
            var result = Guest.CreateGuestFromPos(guest.Id, guest.Phone);
            result.MainServerId = guest.MainServerId;
            result.Name = guest.Name;
            result.LastName = guest.LastName;
            result.Comment = guest.Comment;
            result.Email = guest.Email;
            DateTime? birthday = guest.Birthday;
            // Only the date part is sent. For example, 7 March 1990 14:30 becomes "07.03.1990",
            // the same format GetDateTimeOrNull parses back.
            result.BirthdayString = !birthday.HasValue ? null : birthday.GetValueOrDefault().Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            result.Sex = guest.Sex.ToApiDto();
            result.FindFaceId = null;
            // With no referrer, Guid.Empty is sent instead of null; the incoming side treats null
            // and Guid.Empty alike as no referrer. A local referrer id is translated into that
            // guest's main-server id through the session.
            result.ReferrerId = guest.ReferrerId.HasValue ? Domain.Repositories.Guest.GetMainServerId(session, guest.ReferrerId.Value) : new Guid?(Guid.Empty);
            result.RegisteredDate = guest.RegisteredDate;
            return result;
        }

        public static void UpdateFromDto(Domain.BO.Guest guest, Guest guestDto, int lastModifiedHash)
        {
            // A main-server id already held locally is never overwritten by the DTO.
            if (!guest.MainServerId.HasValue)
            {
                guest.MainServerId = guestDto.MainServerId;
            }

            guest.Birthday = GetDateTimeOrNull(guestDto.BirthdayString);
            guest.LastName = guestDto.LastName;
            guest.Name = guestDto.Name;
            guest.Sex = guestDto.Sex.ToBo();
            guest.Email = guestDto.Email;
            guest.Comment = guestDto.Comment;
            guest.IsDeleted = guestDto.IsDeleted;
            guest.LastModifiedHash = lastModifiedHash;
            guest.RegisteredDate = guestDto.RegisteredDate;
            // An existing referrer is only cleared, by a null or empty id; a referrer id from the
            // server is never copied here.
            if (!guestDto.ReferrerId.HasValue || guestDto.ReferrerId == Guid.Empty)
            {
                guest.ReferrerId = new Guid?();
            }
        }

        public static void UpdateFromDto(Domain.BO.Guest guest, GuestStatistics guestStatisticsDto)
        {
            guest.CategoriesMask = guestStatisticsDto.CategoriesMask;
            guest.RegistrationSource = guestStatisticsDto.RegistrationSource;
            DateTime? lastProcessedOrderDate = GetDateTimeOrNull(guestStatisticsDto.LastProcessedOrderDateString);
            // Keeps the later date. If the incoming date is null while a local one exists, the
            // lifted comparison is false and the local date stays; if there is no local date, the
            // incoming value, null included, is taken.
            if (!guest.LastProcessedOrderDate.HasValue || lastProcessedOrderDate > guest.LastProcessedOrderDate)
            {
                guest.LastProcessedOrderDate = lastProcessedOrderDate;
            }
            DateTime? firstProcessedOrderDate = GetDateTimeOrNull(guestStatisticsDto.FirstProcessedOrderDateString);
            // Mirror of the rule above for the earliest order date: a smaller incoming date
            // replaces the local one, and a null incoming date never clears an existing one.
            if (!guest.FirstOrderDate.HasValue || firstProcessedOrderDate < guest.FirstOrderDate)
            {
                guest.FirstOrderDate = firstProcessedOrderDate;
            }
        }

        private static DateTime? GetDateTimeOrNull(string source)
        {
            // Null, empty or whitespace strings give null; any other text must match "dd.MM.yyyy"
            // exactly, or ParseExact throws a FormatException.
            return string.IsNullOrWhiteSpace(source)
                ? new DateTime?()
                : new DateTime?(DateTime.ParseExact(source, "dd.MM.yyyy", CultureInfo.InvariantCulture));
        }
    }
}
