/*
 * Holds the captcha switch and key pair, all set once by the constructor and all required in
 * incoming data.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ReCaptchaSettings
    {
        /// <summary>
        /// There is no parameterless constructor and the setters are private, so code outside the
        /// class cannot change the values after construction.
        /// </summary>
        public ReCaptchaSettings(bool isEnabled, string publicKey, string privateKey)
        {
            this.IsEnabled = isEnabled;
            this.PublicKey = publicKey;
            this.PrivateKey = privateKey;
        }

        [DataMember(IsRequired = true)]
        public bool IsEnabled { get; private set; }

        [DataMember(IsRequired = true)]
        public string PublicKey { get; private set; }

        [DataMember(IsRequired = true)]
        public string PrivateKey { get; private set; }
    }
}
