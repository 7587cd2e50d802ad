/*
 * Bundles the settings a card-service front end needs from the server: web interface and API URLs,
 * reCAPTCHA and Google Tag Manager settings, support emails and instance flags. The public
 * constructor copies most arguments straight through and derives three values itself: the server's
 * current UTC offset, a test-environment flag and a European-instance flag. The access token
 * password, server instance id and instance name are only used for those derivations and are not
 * stored. Every member is required by both serializers.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class CardServiceSettings
    {
        /// <summary>
        /// Private so that application code must go through the public constructor;
        /// reflection-based serializers can still create an empty instance and fill its members.
        /// </summary>
        private CardServiceSettings()
        {
        }

        public CardServiceSettings(string daldeZaWebInterfaceUrl, 
            bool virtualCardsAreEnabled, ReCaptchaSettings reCaptchaSettings,
            string jalneLioSupportEmails, string externalWebApiUrl, GoogleTagManagerSettings googleTagManagerSettings,
            bool isCloudInstance, bool isOnewaySyncMode, string accessTokenPassword, Guid serverInstanceId, string serverInstanceName)
        {
            DaldeZaWebInterfaceUrl = daldeZaWebInterfaceUrl;
            VirtualCardsAreEnabled = virtualCardsAreEnabled;
            ReCaptchaSettings = reCaptchaSettings;
            JalneLioSupportEmails = jalneLioSupportEmails;
            ExternalWebApiUrl = externalWebApiUrl;
            IsCloudInstance = isCloudInstance;
            IsOnewaySyncMode = isOnewaySyncMode;
            // Captured from SystemTime.NowOffset when the object is built, so it reflects the
            // server offset at construction time, not when a client later reads it.
            Offset = SystemTime.NowOffset.Offset;
            GoogleTagManagerSettings = googleTagManagerSettings;
            // True when either value is missing: an empty password with a real instance id gives
            // true, a non-empty password with Guid.Empty also gives true, and only both present
            // gives false.
            IsTestEnvironment = string.IsNullOrEmpty(accessTokenPassword) ||
                                serverInstanceId == Guid.Empty;
            // The name is compared case-insensitively, so "talrodex" also matches. A null name
            // gives false.
            IsEuropeanInstance = string.Equals(serverInstanceName, "Talrodex", StringComparison.OrdinalIgnoreCase);
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string DaldeZaWebInterfaceUrl { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool VirtualCardsAreEnabled { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public ReCaptchaSettings ReCaptchaSettings { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string JalneLioSupportEmails { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public string ExternalWebApiUrl { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public bool IsCloudInstance { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public bool IsOnewaySyncMode { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public TimeSpan Offset { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public GoogleTagManagerSettings GoogleTagManagerSettings { get; set; }

        /// <summary>
        /// Derived in the constructor, but the public setter lets callers overwrite the result
        /// afterwards.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(10, IsRequired = true)]
        public bool IsTestEnvironment { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(11, IsRequired = true)]
        public bool IsEuropeanInstance { get; set; }
    }
}
