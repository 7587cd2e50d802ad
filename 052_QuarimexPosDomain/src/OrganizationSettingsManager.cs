/*
 * Reads and writes the single stored OrganizationSettings record through an NHibernate session.
 * GetSettings and the two flag helpers built on it throw when no record exists, while
 * TryGetSettings returns null. UpdateSettings first logs the field differences between the stored
 * record and the incoming one. It then either adds the incoming object or copies its fields onto
 * the stored entity with UpdateFromBo and updates that. UpdateRecalculateDate changes only the
 * counters recalculation date on an existing record.
 */
using System;
using System.Globalization;
using System.Text;
using Quarimex.Pos.Domain.BO;
using NHibernate;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;

namespace Quarimex.Pos.Domain
{
    public static class OrganizationSettingsManager
    {
        /// <summary>
        /// Same lookup as TryGetSettings, but an absent record becomes an
        /// InvalidOperationException, so callers can rely on a non-null result.
        /// </summary>
        public static OrganizationSettings GetSettings(ISession session)
        {
            return TryGetSettings(session)
                   ?? throw new InvalidOperationException("OrganizationSettings does not exist. You need to run POS synchronization at first.");
        }

        public static OrganizationSettings TryGetSettings(ISession session)
        {
            return session.TryGetSingleton<OrganizationSettings>();
        }

        /// <summary>
        /// <see cref="OrganizationSettings"/> object from BO is the 'foundation'. 
        /// If other object has some new fields these fields will be ignored. 'Logging' is side-effect.
        /// </summary>
        public static void UpdateSettings(ISession session, OrganizationSettings newSettings, ILog log = null)
        {
            // Read before logging so the log can compare stored and incoming values; null means no
            // record has been stored yet.
            var oldSettings = session.TryGetSingleton<OrganizationSettings>();
            if (log != null)
            {
                LogSettingsChange(log, oldSettings, newSettings);
            }

            // With no stored record the incoming object itself is added; otherwise the stored
            // entity is kept and overwritten field by field, so the incoming instance is not
            // persisted on this path.
            if (oldSettings == null)
            {
                var newSettingsMod = newSettings;
                Repositories.OrganizationSettings.Add(session, newSettingsMod);
            }
            else
            {
                oldSettings.UpdateFromBo(newSettings);
                Repositories.OrganizationSettings.Update(session, oldSettings);
            }
        }

        /// <summary>
        /// Writes only to an existing record: with no stored settings, or when the date equals the
        /// stored one (two nulls count as equal), nothing is written or logged. Unlike
        /// UpdateSettings, log is used whenever the date changes, so it must not be null then.
        /// </summary>
        public static void UpdateRecalculateDate(ISession session, DateTime? lastRecalculateDate, ILog log)
        {
            var oldSettings = session.TryGetSingleton<OrganizationSettings>();
            if (oldSettings == null)
            {
                return;
            }

            if (lastRecalculateDate == oldSettings.LastCountersRecalculateDate)
            {
                return;
            }

            log.Debug($"Organization {nameof(OrganizationSettings.LastCountersRecalculateDate)} changed from {oldSettings.LastCountersRecalculateDate} to {lastRecalculateDate}");
            oldSettings.LastCountersRecalculateDate = lastRecalculateDate;
            Repositories.OrganizationSettings.Update(session, oldSettings);
        }

        /// <summary>
        /// Loads the settings record on each call and throws through GetSettings if none exists.
        /// </summary>
        public static bool UsesCategoriesMasks(ISession session)
        {
            return GetSettings(session).GuestCategoryMasksMode == GuestCategoryMasksMode.Enabled;
        }

        public static bool NeedRequestNewGuestsDataFromMain(ISession session)
        {
            return GetSettings(session).RequestNewGuestsDataFromMain;
        }

        /// <summary>
        /// Builds one multi-line debug message with a line per differing field and logs nothing
        /// when no listed field differs. When oldSettings is null, the comparisons are against
        /// null, so fields are reported as set and the header reads created.
        /// </summary>
        private static void LogSettingsChange(ILog log, OrganizationSettings oldSettings, OrganizationSettings newSettings)
        {
            var msgBuilder = new StringBuilder();

            if (!newSettings.Name.Equals(oldSettings?.Name))
            {
                msgBuilder.Append("Organization name changed to ").AppendLine(newSettings.Name);
            }

            if (!newSettings.CultureName.Equals(oldSettings?.CultureName))
            {
                msgBuilder.Append("Organization culture name changed to ").AppendLine(newSettings.CultureName);
            }

            if (!newSettings.CurrencyIsoName.Equals(oldSettings?.CurrencyIsoName))
            {
                msgBuilder.Append("Organization currency changed to ").AppendLine(newSettings.CurrencyIsoName);
            }

            // Value fields are compared through Equals(object) against the nullable produced by
            // oldSettings?., which is a boxed value when a record exists and null when it does
            // not, so a missing record always counts as a change.
            if (!newSettings.EncryptionEnabled.Equals(oldSettings?.EncryptionEnabled))
            {
                msgBuilder.Append("Organization encryption enabled changed to ").AppendLine(newSettings.EncryptionEnabled.ToString());
            }

            if (!newSettings.LocalDataEncrypted.Equals(oldSettings?.LocalDataEncrypted))
            {
                msgBuilder.Append("Organization local data encrypted changed to ").AppendLine(newSettings.LocalDataEncrypted.ToString());
            }

            if (!newSettings.UseExternalPayDesk.Equals(oldSettings?.UseExternalPayDesk))
            {
                msgBuilder.Append("Organization use external pay desk changed to ").AppendLine(newSettings.UseExternalPayDesk.ToString());
            }

            if (!newSettings.GuestCategoryMasksMode.Equals(oldSettings?.GuestCategoryMasksMode))
            {
                msgBuilder.Append("Organization guest categories masks mode changed to ").AppendLine(newSettings.GuestCategoryMasksMode.ToString());
            }

            if (!newSettings.PosSyncMode.Equals(oldSettings?.PosSyncMode))
            {
                msgBuilder.Append("Organization pos sync mode changed to ").AppendLine(newSettings.PosSyncMode.ToString());
            }

            if (!newSettings.GuestsCheckinMode.Equals(oldSettings?.GuestsCheckinMode))
            {
                msgBuilder.Append("Organization guest checkin mode changed to ").AppendLine(newSettings.GuestsCheckinMode.ToString());
            }

            if (!newSettings.MinimumDenomination.Equals(oldSettings?.MinimumDenomination))
            {
                // Invariant culture keeps the logged amount's decimal separator independent of the
                // machine's culture.
                msgBuilder.Append("Organization minimum denomination changed to ").AppendLine(newSettings.MinimumDenomination.ToString(CultureInfo.InvariantCulture));
            }

            // The operator is used here instead of Equals, so two null values compare equal and
            // are not logged.
            if (newSettings.OrganizationTimeZoneId != oldSettings?.OrganizationTimeZoneId)
            {
                msgBuilder.Append("Organization time zone id changed to ").AppendLine(newSettings.OrganizationTimeZoneId);
            }

            if (newSettings.PatternOrganizationTimeZoneId != oldSettings?.PatternOrganizationTimeZoneId)
            {
                msgBuilder.Append("Pattern organization time zone id changed to ").AppendLine(newSettings.PatternOrganizationTimeZoneId);
            }

            if (newSettings.OrganizationId != oldSettings?.OrganizationId)
            {
                // Both old and new ids are written; with no stored record the old part shows as
                // empty quotes.
                msgBuilder.Append($"Organization id changed from '{oldSettings?.OrganizationId}' to ").AppendLine(newSettings.OrganizationId.ToString());
            }

            if (!newSettings.AllowRegistrationOnlyForCardMasksMatchingGuests.Equals(oldSettings?.AllowRegistrationOnlyForCardMasksMatchingGuests))
            {
                msgBuilder.Append("Organization allowRegistrationOnlyForCardMasksMatchingGuests changed to ").AppendLine(newSettings.AllowRegistrationOnlyForCardMasksMatchingGuests.ToString());
            }

            if (!newSettings.RequestNewGuestsDataFromMain.Equals(oldSettings?.RequestNewGuestsDataFromMain))
            {
                msgBuilder.Append("Organization requestNewGuestsDataFromMain changed to ").AppendLine(newSettings.RequestNewGuestsDataFromMain.ToString());
            }

            if (msgBuilder.Length > 0)
            {
                // Example: stored currency USD, incoming EUR, all other listed fields equal, gives
                // "OrganizationSettings updated:" followed by "Organization currency changed to
                // EUR" on the next line.
                msgBuilder.Insert(0, "OrganizationSettings " + (oldSettings != null ? "updated" : "created") + ":" + Environment.NewLine);
                log.Debug(msgBuilder.ToString());
            }
        }

        /// <summary>
        /// Copies an explicit list of fields onto the stored entity; a field not assigned here,
        /// such as LastCountersRecalculateDate, keeps its stored value, so the date set by
        /// UpdateRecalculateDate survives a full settings update. Both arguments must be non-null.
        /// </summary>
        public static void UpdateFromBo(this OrganizationSettings oldSettings, OrganizationSettings newSettings)
        {
            if (oldSettings == null) throw new ArgumentNullException(nameof(oldSettings));
            if (newSettings == null) throw new ArgumentNullException(nameof(newSettings));

            oldSettings.OrganizationId = newSettings.OrganizationId;
            oldSettings.Name = newSettings.Name;
            oldSettings.CurrencyIsoName = newSettings.CurrencyIsoName;
            oldSettings.MinimumDenomination = newSettings.MinimumDenomination;
            oldSettings.DecimalPartLength = newSettings.DecimalPartLength;
            oldSettings.GuestsCheckinMode = newSettings.GuestsCheckinMode;
            oldSettings.PosSyncMode = newSettings.PosSyncMode;
            oldSettings.GuestCategoryMasksMode = newSettings.GuestCategoryMasksMode;

            // Security
            oldSettings.EncryptionEnabled = newSettings.EncryptionEnabled;

            // External pay desk
            oldSettings.UseExternalPayDesk = newSettings.UseExternalPayDesk;

            // New Guests Data.
            oldSettings.RequestNewGuestsDataFromMain = newSettings.RequestNewGuestsDataFromMain;

            // time zone
            oldSettings.OrganizationTimeZoneId = newSettings.OrganizationTimeZoneId;
            oldSettings.PatternOrganizationTimeZoneId = newSettings.PatternOrganizationTimeZoneId;

            // Cards
            oldSettings.AllowRegistrationOnlyForCardMasksMatchingGuests = newSettings.AllowRegistrationOnlyForCardMasksMatchingGuests;

            // Standalone
            oldSettings.IsStandaloneMode = newSettings.IsStandaloneMode;
        }
    }
}
