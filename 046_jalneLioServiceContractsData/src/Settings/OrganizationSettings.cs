/*
 * Carries an organization's operating settings: guest check-in and POS sync modes, encryption and
 * exchange switches, guest verification rules, a push endpoint, SMTP and counter recalculation
 * config, an offline threshold and a combo auto-pick switch. The single constructor takes all
 * fifteen values. Most setters are private, so after construction outside code can change only
 * four of them.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System;
    using System.Runtime.Serialization;
	
	using jalneLio.Service.Contracts.Common.Data;

    [DataContract]
    public class OrganizationSettings
    {
        /// <summary>
        /// Parameter order differs from assignment order; for example, offlineThreshold comes fifth
        /// but is assigned last. Match each argument to the intended parameter with care.
        /// </summary>
        public OrganizationSettings(
            string password,
            GuestsCheckinMode guestsCheckinMode,
            PosSyncMode posSyncMode,
            bool encryptionEnabled,
            TimeSpan? offlineThreshold,
            bool guestsRmsExchangeEnabled,
            PersonalDataConsentStatus defaultConsentStatus,
            bool requireGuestVerification,
            bool requireCreateGuestVerification,
            bool denyAuthorizationOnVerificationFail,
            bool posAutoUpdateEnabled,
            bool comboAutoPickEnabled,
            Guid? defaultPushEndpointId,
            SmtpConfig smtpConfig,
            RecalculateCountersSettings recalculateCountersSettings)
        {
            this.Password = password;
            this.GuestsCheckinMode = guestsCheckinMode;
            this.PosSyncMode = posSyncMode;
            this.EncryptionEnabled = encryptionEnabled;
            this.GuestsRmsExchangeEnabled = guestsRmsExchangeEnabled;
            this.DefaultConsentStatus = defaultConsentStatus;
            this.RequireGuestVerification = requireGuestVerification;
            this.RequireCreateGuestVerification = requireCreateGuestVerification;
            this.DenyAuthorizationOnVerificationFail = denyAuthorizationOnVerificationFail;
            this.PosAutoUpdateEnabled = posAutoUpdateEnabled;
            this.SmtpConfig = smtpConfig;
            this.DefaultPushEndpointId = defaultPushEndpointId;
            this.RecalculateCountersSettings = recalculateCountersSettings;
            this.OfflineThreshold = offlineThreshold;
            this.ComboAutoPickEnabled = comboAutoPickEnabled;
        }

        /// <summary>
        /// Password is the only optional member; all the others must be present in incoming data.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Password { get; private set; }

        [DataMember(IsRequired = true)]
        public GuestsCheckinMode GuestsCheckinMode { get; private set; }

        [DataMember(IsRequired = true)]
        public PosSyncMode PosSyncMode { get; private set; }

        [DataMember(IsRequired = true)]
        public bool EncryptionEnabled { get; private set; }

        [DataMember(IsRequired = true)]
        public PersonalDataConsentStatus DefaultConsentStatus { get; private set; }

        [DataMember(IsRequired = true)]
        public bool GuestsRmsExchangeEnabled { get; private set; }

        /// <summary>
        /// RequireGuestVerification, RequireCreateGuestVerification and
        /// DenyAuthorizationOnVerificationFail are independent flags, and nothing here keeps them
        /// consistent with each other.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool RequireGuestVerification { get; set; }

        [DataMember(IsRequired = true)]
        public bool RequireCreateGuestVerification { get; set; }

        [DataMember(IsRequired = true)]
        public bool DenyAuthorizationOnVerificationFail { get; set; }

        [DataMember(IsRequired = true)]
        public bool PosAutoUpdateEnabled { get; private set; }

        /// <summary>
        /// Nullable yet required: the member must appear in incoming data but may be null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? DefaultPushEndpointId { get; set; }

        /// <summary>
        /// SmtpConfig and RecalculateCountersSettings hold the references passed to the
        /// constructor.
        /// </summary>
        [DataMember(IsRequired = true)]
        public SmtpConfig SmtpConfig { get; private set; }

        [DataMember(IsRequired = true)]
        public RecalculateCountersSettings RecalculateCountersSettings { get; private set; }

        /// <summary>
        /// OfflineThreshold is a nullable TimeSpan that, being required, must appear even when
        /// null, and this type sets no range on it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan? OfflineThreshold { get; private set; }

        [DataMember(IsRequired = true)]
        public bool ComboAutoPickEnabled { get; private set; }
    }
}
