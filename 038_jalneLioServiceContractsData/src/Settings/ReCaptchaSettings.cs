/*
 * reCAPTCHA configuration with an enabled flag and a public and private key; values are fixed by
 * the constructor and read-only from outside afterwards, and all three are required by both
 * serializers.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class ReCaptchaSettings
    {
        private ReCaptchaSettings()
        {
        }

        /// <summary>
        /// Stores the arguments as given without checks, so an instance can be enabled while its
        /// keys are null.
        /// </summary>
        public ReCaptchaSettings(bool isEnabled, string publicKey, string privateKey)
        {
            IsEnabled = isEnabled;
            PublicKey = publicKey;
            PrivateKey = privateKey;
        }
        
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public bool IsEnabled { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string PublicKey { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string PrivateKey { get; private set; }
    }
}
