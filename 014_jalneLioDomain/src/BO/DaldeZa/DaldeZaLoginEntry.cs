/*
 * Login account that stores the password hash with a version counter, global role flags, contact
 * and culture data, a six-character id for external applications, and a time zone that falls back
 * to a default. The constructor validates that id and fills in the other settings, and
 * SetPasswordHash bumps PasswordVersion on every change. The extension class answers role
 * questions by testing bits of GlobalRoles and looks up the time zone afresh on each call.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;
using System;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class DaldeZaLoginEntry : AbstractLoginEntry, ILogicallyDeletable, IBizUserOrApiClient, IDaldeZaLoginEntry
    {
        public const int IdForExternalApplicationsLength = 6;
        
        public const string AdminAccountName = "admin";
        public const string ServiceAccountName = "service_account_mpzvvp";
        
        /// <summary>
        /// Cache for TimeZone, filled on the first read and not cleared when TimeZoneId changes.
        /// </summary>
        private TimeZoneInfo timeZoneInfo;
        private string timeZoneId;

        [CompanyExportDbColumnName("GlobalRolesEnum")]
        public virtual DaldeZaGlobalRoles GlobalRoles { get; set; }

        public virtual string PersonName { get; set; }
        public virtual string Phone { get; set; }
        public virtual string DisplayName { get; set; }
        public virtual string CultureName { get; set; }

        public virtual string TimeZoneId
        {
            // When no id was set, this returns OverrideSettings.CurrentDefaultTimeZoneId, so the
            // stored field may be null while the property is not.
            [NotNull]get => timeZoneId ?? OverrideSettings.CurrentDefaultTimeZoneId;
            set => timeZoneId = value;
        }

        [CompanyExportIgnore]
        public virtual TimeZoneInfo TimeZone => timeZoneInfo ?? (timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId));

        protected DaldeZaLoginEntry() { }

        public DaldeZaLoginEntry(string userName, string passwordHash, string idForExternalApplications,
            string cultureName, string timeZoneId, DaldeZaGlobalRoles globalRoles)
            : base(userName, passwordHash)
        {
            // A null id fails here on Length, and a five- or seven-character id throws
            // ArgumentOutOfRangeException. The IdForExternalApplications setter does not repeat
            // this check, so only construction enforces the length.
            if (idForExternalApplications.Length != IdForExternalApplicationsLength)
            {
                throw new ArgumentOutOfRangeException(nameof(idForExternalApplications), $"{nameof(IdForExternalApplications)} must have length = {IdForExternalApplicationsLength}");
            }

            this.idForExternalApplications = idForExternalApplications;
            CultureName = cultureName;
            IsDeleted = false;
            TimeZoneId = timeZoneId;
            GlobalRoles = globalRoles;
        }

        public override string ToString()
        {
            return $"id:{Id},name:{PersonName}";
        }

        #region DaldeZaLoginEntry implementation

        private string idForExternalApplications;

        public virtual string IdForExternalApplications
        {
            get
            {
                return idForExternalApplications;
            }
            set
            {
                idForExternalApplications = value;
            }
        }

        #endregion
        #region ILogicallyDeletable

        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? WhenDeleted { get; set; }

        #endregion

        public virtual int PasswordVersion { get; protected set; }

        public virtual bool IsExternalUser { get; set; }

        [CompanyExportIgnore]
        public virtual string TwoFactorSecretCode { get; set; }

        /// <summary>
        /// Each call raises PasswordVersion by one, for example from 2 to 3, even when the same
        /// hash is set again.
        /// </summary>
        public override void SetPasswordHash(string passwordHash)
        {
            PasswordHash = passwordHash;
            ++PasswordVersion;
        }
    }

    public static class DaldeZaLoginEntryExtensions
    {
        /// <summary>
        /// HasFlag is true only when every bit of role is set, so a combined value needs all of its
        /// roles, while HasAnyGlobalRoles needs just one bit in common.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasGlobalRole(this IDaldeZaLoginEntry loginEntry, DaldeZaGlobalRoles role) => loginEntry.GlobalRoles.HasFlag(role);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAnyGlobalRoles(this IDaldeZaLoginEntry loginEntry, DaldeZaGlobalRoles roles) => (loginEntry.GlobalRoles & roles) != DaldeZaGlobalRoles.Nothing;
        public static bool IsAdmin(this IDaldeZaLoginEntry loginEntry) => loginEntry.HasGlobalRole(DaldeZaGlobalRoles.Administrator);
        public static bool IsSupport(this IDaldeZaLoginEntry loginEntry) => loginEntry.HasAnyGlobalRoles(DaldeZaGlobalRoles.SupportUser | DaldeZaGlobalRoles.SupportEmployee | DaldeZaGlobalRoles.ExternalSupportVendor);
        public static bool IsOperator(this IDaldeZaLoginEntry loginEntry) => loginEntry.HasAnyGlobalRoles(DaldeZaGlobalRoles.BelarusOperator | DaldeZaGlobalRoles.RussiaOperator);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TimeZoneInfo GetTimeZone(this IDaldeZaLoginEntry loginEntry) => TimeZoneInfo.FindSystemTimeZoneById(loginEntry.TimeZoneId);
    }
}
