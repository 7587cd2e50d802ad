/*
 * Snapshot of an organization's operating settings: guest check-in and POS synchronization modes,
 * encryption, consent defaults, verification rules, POS auto-update and combo auto-pick flags,
 * SMTP and counter recalculation settings, and an offline threshold. Values are set through the
 * public constructor, which copies each argument unchanged into the property of the same name.
 * Most properties have private setters; only the three verification flags and the default push
 * endpoint can be changed after construction. Every member except Password is required by both
 * serializers.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class OrganizationSettings
    {
        /// <summary>
        /// Private parameterless constructor reserved for serializers, which then fill the private
        /// setters directly.
        /// </summary>
        private OrganizationSettings()
        {
        }

        /// <summary>
        /// Assignments run in a different order from the parameter list, but each argument goes
        /// only to its same-named property, so the order carries no meaning.
        /// </summary>
        public OrganizationSettings(string password,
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
                                 RecalculateCountersSettings recalculateCountersSettings,
                                 bool requestNewGuestsDataFromMainOnRegistration)
        {
            Password = password;
            GuestsCheckinMode = guestsCheckinMode;
            PosSyncMode = posSyncMode;
            EncryptionEnabled = encryptionEnabled;
            GuestsRmsExchangeEnabled = guestsRmsExchangeEnabled;
            DefaultConsentStatus = defaultConsentStatus;
            RequireGuestVerification = requireGuestVerification;
            RequireCreateGuestVerification = requireCreateGuestVerification;
            DenyAuthorizationOnVerificationFail = denyAuthorizationOnVerificationFail;
            PosAutoUpdateEnabled = posAutoUpdateEnabled;
            SmtpConfig = smtpConfig;
            DefaultPushEndpointId = defaultPushEndpointId;
            RecalculateCountersSettings = recalculateCountersSettings;
            RequestNewGuestsDataFromMainOnRegistration = requestNewGuestsDataFromMainOnRegistration;
            OfflineThreshold = offlineThreshold;
            ComboAutoPickEnabled = comboAutoPickEnabled;
        }
        
        /// <summary>
        /// The only optional member, so a message may leave the password out entirely.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(1)]
        public string Password { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public GuestsCheckinMode GuestsCheckinMode { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public PosSyncMode PosSyncMode { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public bool EncryptionEnabled { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public PersonalDataConsentStatus DefaultConsentStatus { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public bool GuestsRmsExchangeEnabled { get; private set; }

        /// <summary>
        /// Public setter, unlike most properties here, so callers can adjust verification rules on
        /// an existing instance without rebuilding it.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public bool RequireGuestVerification { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public bool RequireCreateGuestVerification { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public bool DenyAuthorizationOnVerificationFail { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(10, IsRequired = true)]
        public bool PosAutoUpdateEnabled { get; private set; }

        /// <summary>
        /// Required yet nullable, so the member must be present in each message even when it holds
        /// no endpoint id.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(11, IsRequired = true)]
        public Guid? DefaultPushEndpointId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(12, IsRequired = true)]
        public SmtpConfig SmtpConfig { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(13, IsRequired = true)]
        public RecalculateCountersSettings RecalculateCountersSettings { get; private set; }

        /// <summary>
        /// Nullable, so a missing threshold stays distinct from a zero TimeSpan.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(14, IsRequired = true)]
        public TimeSpan? OfflineThreshold { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(15, IsRequired = true)]
        public bool ComboAutoPickEnabled { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(16, IsRequired = true)]
        public bool RequestNewGuestsDataFromMainOnRegistration { get; private set; }
    }
}
