/*
 * Bundles six card service settings: a DaldeZaWebInterfaceUrl, a virtual card switch,
 * ReCaptchaSettings, support emails, an external web API address and a cloud flag. The one
 * constructor sets all six, and each is required in incoming data.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CardServiceSettings
    {
        /// <summary>
        /// There is no parameterless constructor, so code that creates an instance must supply
        /// every value. The support emails arrive as one string, and nothing here splits it.
        /// </summary>
        public CardServiceSettings(
            string daldeZaWebInterfaceUrl,
            bool virtualCardsAreEnabled,
            ReCaptchaSettings reCaptchaSettings,
            string jalneLioSupportEmails,
            string externalWebApiUrl,
            bool isCloudInstance)
        {
            this.DaldeZaWebInterfaceUrl = daldeZaWebInterfaceUrl;
            this.VirtualCardsAreEnabled = virtualCardsAreEnabled;
            this.ReCaptchaSettings = reCaptchaSettings;
            this.JalneLioSupportEmails = jalneLioSupportEmails;
            this.ExternalWebApiUrl = externalWebApiUrl;
            this.IsCloudInstance = isCloudInstance;
        }

        [DataMember(IsRequired = true)]
        public string DaldeZaWebInterfaceUrl { get; set; }

        [DataMember(IsRequired = true)]
        public bool VirtualCardsAreEnabled { get; set; }

        [DataMember(IsRequired = true)]
        public ReCaptchaSettings ReCaptchaSettings { get; set; }

        [DataMember(IsRequired = true)]
        public string JalneLioSupportEmails { get; set; }

        [DataMember(IsRequired = true)]
        public string ExternalWebApiUrl { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsCloudInstance { get; set; }
    }
}
