/*
 * Moves guest data between local guest business objects and server sync contracts, in both
 * directions. ToApiDto builds the outgoing contract and uses the NHibernate session to turn a
 * local referrer Id into its server Id. The two UpdateFromDto overloads apply incoming profile
 * data and incoming statistics to an existing guest. Dates travel as dd.MM.yyyy strings in the
 * invariant culture and are parsed back by GetDateTimeOrNull.
 */
using System;
using System.Globalization;

using NHibernate;

using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

using jalneLio.Common;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Converters.Guests
{
 public static class GuestConverter
 {
  public static Server.Contracts.Data.Synchronize.Guests.Guest ToApiDto(this Domain.BO.Guest guest, ISession session)
  {
   var dto = Server.Contracts.Data.Synchronize.Guests.Guest.CreateGuestFromPos(guest.Id, guest.Phone);

   dto.MainServerId = guest.MainServerId;

   dto.Name = guest.Name;
   dto.LastName = guest.LastName;
   dto.Comment = guest.Comment;
   dto.Email = guest.Email;
   // Only the date part is sent: a birthday of 5 March 1990 becomes "05.03.1990", and a null
   // birthday gives a null string.
   dto.BirthdayString = guest.Birthday?.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
   dto.Sex = guest.Sex;
   dto.FindFaceId = null;

   // A guest without a referrer sends Guid.Empty, not null.
   dto.ReferrerId = guest.ReferrerId.HasValue ? Domain.Repositories.Guest.GetMainServerId(session, guest.ReferrerId.Value) : Guid.Empty;
   dto.RegisteredDate = guest.RegisteredDate;

   dto.TerminalId = guest.TerminalId;

   dto.ConsentStatus = guest.ConsentStatus;

   return dto;
  }


  public static void UpdateFromDto(Domain.BO.Guest guest, Server.Contracts.Data.Synchronize.Guests.Guest guestDto, int lastModifiedHash)
  {
   // A server Id already stored locally is kept; the incoming one only fills an empty value.
   guest.MainServerId = guest.MainServerId ?? guestDto.MainServerId;

   // An empty birthday string clears the local birthday.
   guest.Birthday = GetDateTimeOrNull(guestDto.BirthdayString);
   guest.LastName = guestDto.LastName;
   guest.Name = guestDto.Name;
   guest.Sex = guestDto.Sex;
   guest.Email = guestDto.Email;
   guest.Comment = guestDto.Comment;
   guest.IsDeleted = guestDto.IsDeleted;
   guest.LastModifiedHash = lastModifiedHash;
   guest.RegisteredDate = guestDto.RegisteredDate;
   // A referrer from the server is never copied here; only a null or empty referrer clears the local one.
   if (guestDto.ReferrerId == null || guestDto.ReferrerId == Guid.Empty)
    guest.ReferrerId = null;
   guest.ConsentStatus = guestDto.ConsentStatus;
  }


  public static void UpdateFromDto(Domain.BO.Guest guest, GuestStatistics guestStatisticsDto)
  {
   guest.CategoriesMask = guestStatisticsDto.CategoriesMask;
   guest.RegistrationSource = guestStatisticsDto.RegistrationSource;
   // Only guests whose registration source is Pos keep their terminal Id.
   if (guest.RegistrationSource != SourceOfChange.Pos)
       guest.TerminalId = null;
   var newLastProcessedDate = GetDateTimeOrNull(guestStatisticsDto.LastProcessedOrderDateString);
   var newFirstOrderDate = GetDateTimeOrNull(guestStatisticsDto.FirstProcessedOrderDateString);

   // The last processed date only moves forward: an incoming null is never greater, so an existing
   // date stays, while an unset local date takes the incoming value even if it is null.
   if (guest.LastProcessedOrderDate == null || newLastProcessedDate > guest.LastProcessedOrderDate)
    guest.LastProcessedOrderDate = newLastProcessedDate;

   // The first order date only moves earlier, with the same null handling as above.
   if (guest.FirstOrderDate == null || newFirstOrderDate < guest.FirstOrderDate)
    guest.FirstOrderDate = newFirstOrderDate;
  }

  /// <summary>
  /// Blank or whitespace input gives null; any other string must match dd.MM.yyyy exactly or
  /// ParseExact throws FormatException.
  /// </summary>
  private static DateTime? GetDateTimeOrNull(string source)
  {
   return string.IsNullOrWhiteSpace(source) ? (DateTime?)null : DateTime.ParseExact(source, "dd.MM.yyyy", CultureInfo.InvariantCulture);
  }
 }
}
