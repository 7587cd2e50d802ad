/*
 * Reads company-deletion settings from system settings and checks them. The three integer getters
 * go through GetSystemSettingValue, which throws when a setting is missing or not positive, while
 * the two boolean getters fall back to defaults. Validate checks three values against each other,
 * and AssertOnlyOneFlagIsSet guards a notification status flags value.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Enums.CompanyToDelete;
using jalneLio.Common.Logging;
using static jalneLio.Domain.DAL.DALs;
using JetBrains.Annotations;

namespace jalneLio.Domain.Helpers
{
    public static class CompanyToDeleteHelper
    {
        public static int GetDaysBeforeDeletionToSendNotice([CanBeNull] ILog logger = null) =>
            GetSystemSettingValue("CompanyToDelete.DaysBeforeDeletionToSendNotice", logger);

        public static int GetDaysUntilCompanyDeletionStarts([CanBeNull] ILog logger = null) =>
            GetSystemSettingValue("CompanyToDelete.DaysUntilCompanyDeletionStarts", logger);

        public static int GetScheduledDeletionTaskNumberLimit([CanBeNull] ILog logger = null) =>
            GetSystemSettingValue("CompanyToDelete.ScheduledDeletionTaskNumberLimit", logger);

        /// <summary>
        /// Запрещает ли система создавать задачи на удаление компании для уже выгруженных компаний.
        /// </summary>
        public static bool IsCompanyToDeleteCreationDisabledForExportedCompanies([CanBeNull] ILog logger = null)
        {
            // The stored setting enables creation, while this method reports whether creation is
            // disabled, hence the negation.
            var settingValue = SystemSetting.GetValueOrDefault("CompanyToDelete.EnableTaskCreationForExportedCompanies", defaultSettingValue: false, logger);
            // Example: a missing setting gives the default false, so the method returns true and
            // creation counts as disabled.
            return !settingValue;
        }

        /// <summary>
        /// Включена ли проверка прав на создание задач на удаление компании для уже выгруженных компаний.
        /// В случае false данная проверка игнорируется, а для всех пользователей выполняется действие с правами "Может создавать"
        /// </summary>
        public static bool IsTaskCreationRestrictionForExportedCompaniesEnabled([CanBeNull] ILog logger = null)
        {
            // A missing setting gives true, so the restriction stays enforced unless it is
            // explicitly turned off.
            return SystemSetting.GetValueOrDefault("CompanyToDelete.UseTaskCreationRestrictionForExportedCompanies", defaultSettingValue: true, logger);
        }

        /// <summary>
        /// Checks run in order and only the first violation is thrown. A caller passing all three
        /// getters' values gets the positivity checks already done by GetSystemSettingValue.
        /// </summary>
        public static void Validate(int daysUntilCompanyDeletionStarts, int daysBeforeDeletionForSendingScheduledNotification, int scheduledDeletionTaskNumberLimit)
        {
            if (daysUntilCompanyDeletionStarts < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(daysUntilCompanyDeletionStarts), $"Parameter '{nameof(daysUntilCompanyDeletionStarts)}' must be greater than zero.");
            }

            if (daysBeforeDeletionForSendingScheduledNotification < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(daysBeforeDeletionForSendingScheduledNotification), $"Parameter '{nameof(daysBeforeDeletionForSendingScheduledNotification)}' must be greater than zero.");
            }

            // The notice day must come strictly before deletion starts. Example: deletion in 10
            // days with notice at 10 throws; notice at 9 passes. The exception names the
            // deletion-days parameter.
            if (daysBeforeDeletionForSendingScheduledNotification >= daysUntilCompanyDeletionStarts)
            {
                throw new ArgumentOutOfRangeException(nameof(daysUntilCompanyDeletionStarts), $"Parameter '{nameof(daysUntilCompanyDeletionStarts)}' must be greater than '{nameof(daysBeforeDeletionForSendingScheduledNotification)}'.");
            }

            if (scheduledDeletionTaskNumberLimit < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(scheduledDeletionTaskNumberLimit), $"Parameter '{nameof(scheduledDeletionTaskNumberLimit)}' must be greater than zero.");
            }
        }

        public static void AssertOnlyOneFlagIsSet(this CompanyToDeleteNotificationStatus value)
        {
            // Example: 4 (one bit) passes, while 6 (bits 2 and 4) throws.
            if (!BitwiseHelper.CheckOnlyOneBitIsSet((int) value))
            {
                // The doubled braces survive interpolation as a literal {0}, which string.Format
                // then fills with the value.
                throw new ArgumentException(
                    string.Format($"The value contains several flags ({{0}}), but only one is expected.", value));
            }
        }

        #region Private methods

        private static int GetSystemSettingValue(string systemSettingName, ILog logger = null)
        {
            // Missing or unreadable → InvalidOperationException. Present but zero or negative →
            // ArgumentOutOfRangeException carrying the setting name. Example: a stored 0 throws
            // the second kind.
            if (SystemSetting.TryGetValueSafe<int>(systemSettingName, out int value, logger))
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(systemSettingName, $"System setting '{systemSettingName}' has wrong value '{value}', it must be greater than zero.");
                
                return value;
            }

            throw new InvalidOperationException($"System setting '{systemSettingName}' not set.");
        }

        #endregion
    }
}
