/*
 * Copies organization settings from the server sync contract onto the local business object.
 * UpdateFromDto overwrites every field it sets, so the business object holds whatever the server
 * last sent. It rejects a null argument on either side. Most values are copied as they are, and
 * PosSyncMode and GuestCategoryMasksMode go through EnumUtils.Convert. The check-in mode is a
 * flags value and is rebuilt flag by flag in GetCheckinModeFromDto, which throws if the input
 * holds a bit it cannot map.
 */
using System;

using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

using Quarimex.Pos.Domain.BO;

using jalneLio.Common;

namespace Quarimex.Pos.Converters.Settings
{
 public static class OrganizationSettingsConverter
 {
  public static void UpdateFromDto(this Domain.BO.OrganizationSettings bo, Quarimex.Server.Contracts.Data.Synchronize.Settings.OrganizationSettings dto)
  {
   if (bo == null)
    throw new ArgumentNullException(nameof(bo));
   if (dto == null)
    throw new ArgumentNullException(nameof(dto));

   bo.OrganizationId = dto.Id;
   bo.Name = dto.Name;

   bo.CurrencyIsoName = dto.CurrencyIsoName;

   bo.MinimumDenomination = dto.MinimumDenomination;
   bo.DecimalPartLength = dto.DecimalPartLength;
   bo.GuestsCheckinMode = GetCheckinModeFromDto(dto.GuestsCheckinMode);
   bo.PosSyncMode = EnumUtils.Convert<jalneLio.Common.Enums.PosSyncMode, Domain.BO.PosSyncMode>(dto.PosSyncMode);
   bo.GuestCategoryMasksMode = EnumUtils.Convert<Server.Contracts.Data.GuestCategoryMasksMode, Domain.BO.GuestCategoryMasksMode>(dto.GuestCategoryMasksMode);

   bo.EncryptionEnabled = dto.EncryptionEnabled;
   bo.UseExternalPayDesk = dto.UseExternalPayDesk;
   bo.RequestNewGuestsDataFromMain = dto.RequestNewGuestsDataFromMain;
   bo.OrganizationTimeZoneId = dto.OrganizationTimeZoneId;
   bo.PatternOrganizationTimeZoneId = dto.PatternOrganizationTimeZoneId;
   bo.AllowRegistrationOnlyForCardMasksMatchingGuests = dto.AllowRegistrationOnlyForCardMasksMatchingGuests;
  }

  /// <summary>
  /// Each known flag is mapped and then removed from the input, so whatever remains at the end is
  /// unmapped. Card|Phone, for example, gives Card|Phone with None left over.
  /// </summary>
  internal static Domain.BO.GuestsCheckinMode GetCheckinModeFromDto(Server.Contracts.Data.GuestsCheckinMode guestsCheckinMode)
  {
   // None is the starting value, so an input of None maps to it.
   var result = Domain.BO.GuestsCheckinMode.None;
   if (guestsCheckinMode.HasFlag(Server.Contracts.Data.GuestsCheckinMode.Card))
   {
    result |= Domain.BO.GuestsCheckinMode.Card;
    // XOR clears the bit here only because HasFlag has just confirmed it is set.
    guestsCheckinMode ^= Server.Contracts.Data.GuestsCheckinMode.Card;
   }

   if (guestsCheckinMode.HasFlag(Server.Contracts.Data.GuestsCheckinMode.Phone))
   {
    result |= Domain.BO.GuestsCheckinMode.Phone;
    guestsCheckinMode ^= Server.Contracts.Data.GuestsCheckinMode.Phone;
   }

   // Any leftover bit, such as an undefined value combined with Card, throws instead of being
   // dropped silently.
   if (guestsCheckinMode != Server.Contracts.Data.GuestsCheckinMode.None)
       throw new ArgumentOutOfRangeException(nameof(guestsCheckinMode), $"checkinMode contains nonconvertible flag: {guestsCheckinMode}");

   return result;
  }
 }
}
