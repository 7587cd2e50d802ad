/*
 * Carries an SMS provider configuration together with a broken flag. Reading the configuration
 * through the property throws while the flag is set.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Exceptions;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
    [DataContract]
    [ProtoContract]
    public class SmsServiceConfigurationWrapper
    {
		/// <summary>
		/// The private field itself is what both serializers write. The read-only property below is
		/// only a guarded view of it.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(1, IsRequired = false)]
		private SmsServiceConfiguration configuration;
		
		[DataMember(IsRequired = false)]
		[ProtoMember(2, IsRequired = false)]
        public bool IsBroken { get; private set; }

		[ProtoIgnore]
        public SmsServiceConfiguration Configuration
		{
			get
			{
				// A broken wrapper never hands out its stored configuration, even a non-null one.
				if (IsBroken)
				{
					throw new SmsProviderConfigurationInvalidException();
				}

				return configuration;
			}
		}

		private SmsServiceConfigurationWrapper()
		{
		}

		public SmsServiceConfigurationWrapper(bool isBroken, SmsServiceConfiguration configuration = null)
		{
			IsBroken = isBroken;
			this.configuration = configuration;
		}
	}
}
