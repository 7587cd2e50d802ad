/*
 * Singleton switches for costly operations: data exchange, display features, report upload and
 * notification blocking. IsBlocked reads the stored singleton and treats a switch set to false as
 * blocking, unless the organization or network id is in the exclusion list. That list is parsed
 * from a delimited string into a GUID set on every assignment. BlockAll and AllowAll flip all
 * eight feature switches together and change notifications only when asked to.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.DAL;
using NHibernate;
using System;
using System.Collections.Generic;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class HeavyOperationsSettings : BaseEntity
    {
        private string excludedOrganizationIds;
        /// <summary>
        /// Parsed form of excludedOrganizationIds, rebuilt by its setter and read directly by
        /// IsBlocked.
        /// </summary>
        private HashSet<Guid> excludedOrganizationGuids;

        public virtual bool ExchangeGuests { get; set; }
        public virtual bool ExchangeNomenclature { get; set; }
        public virtual bool ExchangeCities { get; set; }

        public virtual bool ShowGuests { get; set; }
        public virtual bool ShowTransactions { get; set; }
        public virtual bool ShowEvents { get; set; }
        public virtual bool ShowReports { get; set; }
        public virtual bool UploadReportsToExternalStorage { get; set; }
        public virtual BlockedNotificationType BlockedNotifications { get; set; }

        public virtual string ExcludedOrganizationIds
        {
            get
            {
                return excludedOrganizationIds;
            }
            set
            {
                var guids = new HashSet<Guid>();
                if (value != null)
                {
                    // Splits on commas or semicolons, drops empty pieces and skips any piece that
                    // is not a GUID, and duplicates collapse in the set. For example, two valid
                    // GUIDs plus one other word leave a set of two.
                    var strings = value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var s in strings)
                    {
                        Guid guid;
                        if (Guid.TryParse(s, out guid))
                            guids.Add(guid);
                    }
                }
                // A null value yields an empty set, so IsBlocked can still call Contains on it.
                excludedOrganizationGuids = guids;
                excludedOrganizationIds = value;
            }
        }

        public HeavyOperationsSettings()
        {
            ExchangeGuests = true;
            ExchangeNomenclature = true;
            ExchangeCities = true;

            ShowGuests = true;
            ShowTransactions = true;
            ShowEvents = true;
            ShowReports = true;
            UploadReportsToExternalStorage = true;

            // This runs the setter, so a new instance starts with an empty exclusion set.
            ExcludedOrganizationIds = string.Empty;
            BlockedNotifications = BlockedNotificationType.None;
        }

        public static bool IsBlocked(ISession session, Func<HeavyOperationsSettings, bool> getValue, Guid organizationOrNetworkId)
        {
            var heavyOperationsSettings = session.TryGetSingleton<HeavyOperationsSettings>();
            // With no stored settings, nothing is blocked.
            if (heavyOperationsSettings == null)
                return false;

            // Example: ExchangeCities false with the id not excluded gives true; the same id in
            // the list, or ExchangeCities true, gives false.
            return !getValue(heavyOperationsSettings) && !heavyOperationsSettings.excludedOrganizationGuids.Contains(organizationOrNetworkId);
        }

        public static bool IsCityExchangeBlocked(ISession session, Guid organizationOrNetworkId, string crmId)
        {
            // The city-exchange setting for crmId is checked first, and when it blocks, the
            // singleton is not read at all.
            return DALs.BizSetting.IsCityExchangeBlocked(crmId)
                    ? true
                    : IsBlocked(session, hos => hos.ExchangeCities, organizationOrNetworkId);
        }

        public virtual void BlockAll(bool blockNotifications = false)
        {
            ExchangeGuests = false;
            ExchangeNomenclature = false;
            ExchangeCities = false;

            ShowGuests = false;
            ShowTransactions = false;
            ShowEvents = false;
            ShowReports = false;
            UploadReportsToExternalStorage = false;

            // Without the flag, BlockedNotifications keeps its value; the exclusion list is never
            // changed here.
            if (blockNotifications)
                BlockedNotifications = BlockedNotificationType.All;
        }

        public virtual void AllowAll(bool unblockNotifications = false)
        {
            ExchangeGuests = true;
            ExchangeNomenclature = true;
            ExchangeCities = true;

            ShowGuests = true;
            ShowTransactions = true;
            ShowEvents = true;
            ShowReports = true;
            UploadReportsToExternalStorage = true;

            if (unblockNotifications)
                BlockedNotifications = BlockedNotificationType.None;
        }
    }
}
