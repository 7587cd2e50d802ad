/*
 * Copies organization settings from the server synchronization contract onto the domain
 * OrganizationSettings object in place, after rejecting a null target or a null source. Enum
 * fields are converted in two ways. PosSyncMode and GuestCategoryMasksMode go through the generic
 * EnumUtils.Convert, while the flags-style check-in mode goes through GetCheckinModeFromDto, which
 * maps it flag by flag.
 */
using System;
using jalneLio.Common;
using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

namespace Quarimex.Pos.Converters.Settings
{
    public static class OrganizationSettingsConverter
    {
        public static void UpdateFromDto(this global::Quarimex.Pos.Domain.BO.OrganizationSettings bo, OrganizationSettings dto)
        {
            if (bo == null) {
                throw new ArgumentNullException("bo");
            }
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }
            // The DTO's Id becomes the domain OrganizationId.
            bo.OrganizationId = dto.Id;
            bo.Name = dto.Name;
            bo.CurrencyIsoName = dto.CurrencyIsoName;
            bo.MinimumDenomination = dto.MinimumDenomination;
            bo.GuestsCheckinMode = GetCheckinModeFromDto(dto.GuestsCheckinMode);
            bo.PosSyncMode = EnumUtils.Convert<PosSyncMode, global::Quarimex.Pos.Domain.BO.PosSyncMode>(dto.PosSyncMode);
            bo.GuestCategoryMasksMode = EnumUtils.Convert<GuestCategoryMasksMode, global::Quarimex.Pos.Domain.BO.GuestCategoryMasksMode>(dto.GuestCategoryMasksMode);
            bo.EncryptionEnabled = dto.EncryptionEnabled;
            bo.UseExternalPayDesk = dto.UseExternalPayDesk;
        }

        /// <summary>
        /// Builds the domain flags one known flag at a time and clears each handled flag from the
        /// input with XOR, so any bits left at the end are unknown. For example, ByCardTrack |
        /// ByPhone produces both domain flags and leaves None, and an input of None produces None.
        /// </summary>
        internal static global::Quarimex.Pos.Domain.BO.GuestsCheckinMode GetCheckinModeFromDto(GuestsCheckinMode guestsCheckinMode)
        {
            var result = global::Quarimex.Pos.Domain.BO.GuestsCheckinMode.None;
            if (guestsCheckinMode.HasFlag(GuestsCheckinMode.ByCardTrack)) {
                result |= global::Quarimex.Pos.Domain.BO.GuestsCheckinMode.ByCardTrack;
                guestsCheckinMode ^= GuestsCheckinMode.ByCardTrack;
            }
            if (guestsCheckinMode.HasFlag(GuestsCheckinMode.ByPhone)) {
                result |= global::Quarimex.Pos.Domain.BO.GuestsCheckinMode.ByPhone;
                guestsCheckinMode ^= GuestsCheckinMode.ByPhone;
            }
            // A leftover bit means the input held a flag with no domain counterpart. The method
            // throws instead of silently dropping it.
            if (guestsCheckinMode != GuestsCheckinMode.None) {
                throw new ArgumentOutOfRangeException("guestsCheckinMode", string.Format("checkinMode contains unconvertable flag: {0}", guestsCheckinMode));
            }
            return result;
        }
    }
}
