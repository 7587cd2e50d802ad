/*
 * Holds a read-only snapshot of one organization, built from a fixed NHibernate projection of
 * OrganizationExtended columns instead of the full entity. Each projection alias is the nameof of
 * a property on this class, so the property list and the projection must be changed together. Most
 * values are plain properties with private setters. The advanced settings and the time zone are
 * derived on first read from the stored JSON and zone id, then kept in private fields for later
 * reads.
 */
using System;
using System.Linq.Expressions;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data;
using jalneLio.Service.Contracts.Data.Settings;
using JetBrains.Annotations;
using TimeZoneInfo = System.TimeZoneInfo;
using MidaRexUsage = jalneLio.Domain.BO.MidaRexUsage;
using GuestsCheckinMode = jalneLio.Domain.BO.GuestsCheckinMode;
using GuestCategoryMasksUsage = jalneLio.Domain.BO.GuestCategoryMasksUsage;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// The only constructor is protected, so this marks the type as created by something other than
    /// direct calls, for JetBrains code analysis.
    /// </summary>
    [UsedImplicitly]
    public class CachedOrganization : CachedEntity<OrganizationExtended>, IOrganization, IOrganizationOrNetworkBriefInfo
    {
        /// <summary>
        /// Company.Id and LegalEntity.Id select just the foreign-key values, so no related entity
        /// is joined or loaded. Using nameof for the aliases means renaming a property also renames
        /// its alias.
        /// </summary>
        public static readonly IProjection Projection = NHibernateExtensions.CachingProjectionList.Create()
            .Add(Projections.Property<OrganizationExtended>(x => x.Id), nameof(Id))
            .Add(Projections.Property<OrganizationExtended>(x => x.AdvancedSettingsJson), nameof(AdvancedSettingsJson))
            .Add(Projections.Property<OrganizationExtended>(x => x.Company.Id), nameof(CompanyId))
            .Add(Projections.Property<OrganizationExtended>(x => x.CrmId), nameof(CrmId))
            .Add(Projections.Property<OrganizationExtended>(x => x.CultureName), nameof(CultureName))
            .Add(Projections.Property<OrganizationExtended>(x => x.EncryptionEnabled), nameof(EncryptionEnabled))
            .Add(Projections.Property<OrganizationExtended>(x => x.ExternalId), nameof(ExternalId))
            .Add(Projections.Property<OrganizationExtended>(x => x.GuestCategoryMasksUsage), nameof(GuestCategoryMasksUsage))
            .Add(Projections.Property<OrganizationExtended>(x => x.GuestsCheckinMode), nameof(GuestsCheckinMode))
            .Add(Projections.Property<OrganizationExtended>(x => x.GuestsDeletedPhysically), nameof(GuestsDeletedPhysically))
            .Add(Projections.Property<OrganizationExtended>(x => x.MidaRexUsage), nameof(MidaRexUsage))
            .Add(Projections.Property<OrganizationExtended>(x => x.IsActive), nameof(IsActive))
            .Add(Projections.Property<OrganizationExtended>(x => x.IsCloud), nameof(IsCloud))
            .Add(Projections.Property<OrganizationExtended>(x => x.LegalEntity.Id), nameof(LegalEntityId))
            .Add(Projections.Property<OrganizationExtended>(x => x.MetricsEnabled), nameof(MetricsEnabled))
            .Add(Projections.Property<OrganizationExtended>(x => x.MinRequiredPosContractsVersion), nameof(MinRequiredPosContractsVersion))
            .Add(Projections.Property<OrganizationExtended>(x => x.Name), nameof(Name))
            .Add(Projections.Property<OrganizationExtended>(x => x.PosSyncMode), nameof(PosSyncMode))
            .Add(Projections.Property<OrganizationExtended>(x => x.RequestNewGuestsDataFromMain), nameof(RequestNewGuestsDataFromMain))
            .Add(Projections.Property<OrganizationExtended>(x => x.Revision), nameof(Revision))
            .Add(Projections.Property<OrganizationExtended>(x => x.TimeZoneId), nameof(TimeZoneId))
            .Add(Projections.Property<OrganizationExtended>(x => x.TransitionStatus), nameof(TransitionStatus))
            .Add(Projections.Property<OrganizationExtended>(x => x.UocId), nameof(UocId))
            .Add(Projections.Property<OrganizationExtended>(x => x.UseReleaseCandidatePos), nameof(UseReleaseCandidatePos))
            .Add(Projections.Property<OrganizationExtended>(x => x.UsesExternalPayDesk), nameof(UsesExternalPayDesk));

        /// <summary>
        /// Stays null until AdvancedSettings is first read with non-null JSON present.
        /// </summary>
        private AdvancedOrganizationSettings advancedSettings;
        /// <summary>
        /// Stays null until TimeZone is first read successfully.
        /// </summary>
        private TimeZoneInfo timeZone;

        /// <summary>
        /// Protected and parameterless, so outside code cannot create an instance with new, and
        /// every property starts at its default value.
        /// </summary>
        protected CachedOrganization() { }

        /// <summary>
        /// This is protected rather than public because callers should read the parsed
        /// AdvancedSettings instead. Changing this value after AdvancedSettings has been read
        /// leaves the old parsed object cached.
        /// </summary>
        protected string AdvancedSettingsJson { get; set; }
        public short CompanyId { get; private set; }

        public string CrmId { get; private set; }

        public string CultureName { get; private set; }

        public bool EncryptionEnabled { get; private set; }

        public string ExternalId { get; private set; }

        public GuestCategoryMasksUsage GuestCategoryMasksUsage { get; private set; }

        public GuestsCheckinMode GuestsCheckinMode { get; private set; }

        public bool GuestsDeletedPhysically { get; private set; }

        public MidaRexUsage MidaRexUsage { get; private set; }

        public bool IsActive { get; private set; }

        public bool IsCloud { get; private set; }

        public Guid LegalEntityId { get; private set; }

        public bool MetricsEnabled { get; private set; }

        public int MinRequiredPosContractsVersion { get; private set; }

        public string Name { get; private set; }

        public PosSyncMode PosSyncMode { get; private set; }

        public bool RequestNewGuestsDataFromMain { get; private set; }

        public long Revision { get; private set; }

        /// <summary>
        /// This must be an id that the operating system's time zone store knows, because TimeZone
        /// looks it up there.
        /// </summary>
        protected string TimeZoneId { get; set; }

        public TransitionStatus TransitionStatus { get; private set; }

        public Guid? UocId { get; private set; }

        public bool UseReleaseCandidatePos { get; private set; }

        public bool UsesExternalPayDesk { get; private set; }

        /// <summary>
        /// The JSON is parsed once and the result is reused. If AdvancedSettingsJson is null, the
        /// ?. operator yields null and nothing is cached, so each later read checks again and
        /// returns null until JSON is present.
        /// </summary>
        public AdvancedOrganizationSettings AdvancedSettings => this.advancedSettings ?? (this.advancedSettings = this.AdvancedSettingsJson?.FromJson<AdvancedOrganizationSettings>());

        public override string ToString()
        {
            // GetType() reports the runtime type, so an instance of a derived class shows that
            // class's name instead of CachedOrganization.
            return $"EntityType: {this.GetType()}, id:{Id},extId:{ExternalId},crmId:{CrmId},name:{Name},companyId:{CompanyId}";
        }

        /// <summary>
        /// FindSystemTimeZoneById throws ArgumentNullException when TimeZoneId is null and
        /// TimeZoneNotFoundException when the id is unknown. In either case nothing is cached, so
        /// the next read throws again.
        /// </summary>
        public TimeZoneInfo TimeZone => this.timeZone ?? (this.timeZone = TimeZoneInfo.FindSystemTimeZoneById(this.TimeZoneId));
    }
}
