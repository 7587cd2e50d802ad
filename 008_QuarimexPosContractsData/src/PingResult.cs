/*
 * Reports a status snapshot in one immutable object: offline state, last exchange date, the
 * NoExchangePeriod span, optional flags, whether POS settings are absent, the last sync error and
 * standalone mode. Every value comes through the constructor, and the private setters leave only
 * serializers or reflection able to change them afterwards.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "pingResult")]
    public sealed class PingResult
    {
        public PingResult(
            bool isOffline,
            DateTime? lastExchangeDate,
            bool isOfflineNotSupported,
            TimeSpan noExchangePeriod,
            bool? isProblemProcessingRequest,
            bool? isRabbitMqAvailable,
            bool? isLatestVersion,
            bool isPosSettingsAbsent,
            string lastSyncError,
            bool isStandaloneMode)
        {
            IsOffline = isOffline;
            LastExchangeDate = lastExchangeDate;
            IsOfflineNotSupported = isOfflineNotSupported;
            NoExchangePeriod = noExchangePeriod;
            IsProblemProcessingRequest = isProblemProcessingRequest;
            IsRabbitMqAvailable = isRabbitMqAvailable;
            IsLatestVersion = isLatestVersion;
            IsPosSettingsAbsent = isPosSettingsAbsent;
            LastSyncError = lastSyncError;
            IsStandaloneMode = isStandaloneMode;
        }

        [DataMember(Name = "lastExchangeDate")]
        public DateTime? LastExchangeDate { get; private set; }

        [DataMember(Name = "isOffline")]
        public bool IsOffline { get; private set; }

        [DataMember(Name = "isOfflineNotSupported")]
        public bool IsOfflineNotSupported { get; private set; }

        [DataMember(Name = "noExchangePeriod")]
        public TimeSpan NoExchangePeriod { get; private set; }

        /// <summary>
        /// The nullable flags have null as a third value besides true and false.
        /// </summary>
        [DataMember(Name = "isProblemProcessingRequest", IsRequired = false)]
        public bool? IsProblemProcessingRequest { get; private set; }

        /// <summary>
        /// IsRequired demands the key on input, yet its value may still be null.
        /// </summary>
        [DataMember(Name = "isRabbitMqAvailable", IsRequired = true)]
        public bool? IsRabbitMqAvailable { get; private set; }

        /// <summary>
        /// The contract name is isLastVersion while System.Text.Json uses islastversion, and both
        /// differ from the property name IsLatestVersion.
        /// </summary>
        [DataMember(Name = "isLastVersion", IsRequired = true)]
        [JsonPropertyName("islastversion")]
        public bool? IsLatestVersion { get; private set; }

        /// <summary>
        /// This wire name starts with a capital letter, unlike the others.
        /// </summary>
        [DataMember(Name = "IsPosSettingsAbsent", IsRequired = true)]
        public bool IsPosSettingsAbsent { get; private set; }

        [DataMember(Name = "lastSyncError", IsRequired = true)]
        public string LastSyncError { get; private set; }

        [DataMember(Name = "isStandaloneMode", IsRequired = true)]
        public bool IsStandaloneMode { get; private set; }
    }
}
