/*
 * Wraps an SMS configuration together with a broken flag. When the flag is set, the Configuration
 * getter throws SmsProviderConfigurationInvalidException instead of returning the settings.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// Конфигурация для отправки SMS
    /// </summary>
    [DataContract]
    public class SmsServiceConfigurationWrapper
    {
#pragma warning disable 649
        /// <summary>
        /// The private field is the serialized member, so the configuration travels with the
        /// wrapper while callers can reach it only through the guarded getter.
        /// </summary>
        [DataMember(IsRequired = false)]
        private SmsServiceConfiguration configuration;
#pragma warning restore 649

        public SmsServiceConfigurationWrapper(bool isBroken, SmsServiceConfiguration configuration = null)
        {
            IsBroken = isBroken;
            this.configuration = configuration;
        }
        
        /// <summary>
        /// Конфигурация провайдера поврежден и сейчас недоступен
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsBroken { get; private set; }

        public SmsServiceConfiguration Configuration
        {
            get
            {
                // When IsBroken is false, a null configuration (the constructor default) is
                // returned as null.
                if (IsBroken)
                {
                    throw new Exceptions.SmsProviderConfigurationInvalidException();
                }

                return configuration;
            }
        }
    }
}
