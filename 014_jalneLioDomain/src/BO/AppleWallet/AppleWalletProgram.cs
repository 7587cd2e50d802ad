/*
 * Holds one company's wallet pass program: the link to a corporate program, the active and push
 * options, a push endpoint, and settings stored as a JSON string. ProgramSettings and
 * SerializedSettings are two views of the same data. The deserialized object is cached until the
 * string is replaced.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace jalneLio.Domain.BO.AppleWallet
{
    public class AppleWalletProgram : BaseRevisionEntity, IMigratableToCompanyEntity
    {
        [UsedImplicitly]
        protected AppleWalletProgram()
        {
        }

        public AppleWalletProgram(
            Company company,
            CorporateNutritionOrganization corporateProgram,
            AppleWalletProgramSettings programSettings,
            bool isActive,
            bool usePushInsteadSms,
            GuestChangedSubscription pushEndpoint)
        {
            Company = company;
            CorporateProgram = corporateProgram;
            ProgramSettings = programSettings;
            IsActive = isActive;
            UsePushInsteadSms = usePushInsteadSms;
            PushEndpoint = pushEndpoint;
        }

        public virtual CorporateNutritionOrganization CorporateProgram { get; set; }

        public virtual Guid? CorporateProgramId { get => CorporateProgram?.Id; }

        /// <summary>
        /// Replacing the string drops the cached object, so the next ProgramSettings read parses
        /// the new JSON and does not return the old settings.
        /// </summary>
        public virtual string SerializedSettings
        {
            get { return serializedSettings; }
            protected set
            {
                serializedSettings = value;
                deserializedProgramSettings = null;
            }
        }

        [CompanyExportIgnore]
        public virtual AppleWalletProgramSettings ProgramSettings
        {
            // Parsed on the first read and reused after that. The setter serializes through
            // SerializedSettings, which clears the cache, so the next read parses again.
            get { return deserializedProgramSettings ?? (deserializedProgramSettings = JsonConvert.DeserializeObject<AppleWalletProgramSettings>(SerializedSettings)); }
            set { SerializedSettings = value.ToJson(); }
        }

        public virtual bool IsActive { get; set; }

        public virtual bool UsePushInsteadSms { get; set; }

        public virtual GuestChangedSubscription PushEndpoint { get; set; }

        [CompanyExportIgnore]
        public virtual long PushDataRevision { get; set; }

        public virtual Guid? PushEndpointId { get => PushEndpoint?.Id; }

        private AppleWalletProgramSettings deserializedProgramSettings;
        private string serializedSettings;
        public virtual Company Company { get; protected set; }
        /// <summary>
        /// Requires Company to be set. MigrateToCompany replaces only that reference, so this id
        /// follows it.
        /// </summary>
        public virtual short CompanyId { get => Company.Id; }

        public virtual void MigrateToCompany(Company company)
        {
            Company = company;
        }
    }
}
