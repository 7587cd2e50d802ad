/*
 * SMS provider connection settings as a data contract, plus extensions that turn them into
 * encrypted JSON strings and back. A static constructor picks the symmetric algorithm once. It
 * first looks for a database setting listing encryption parameters and uses the entry with the
 * highest Id. It falls back to app-config password and salt when no service locator is set, the
 * setting is missing or empty, or no algorithm resulted. Encrypt serializes to JSON and then
 * encrypts; Decrypt does the reverse. A string only reads back when both sides resolve the same
 * parameters.
 */
using System.Linq;
using System.Runtime.Serialization;
using Brarovo.Framework.Common;
using jalneLio.Common;

namespace jalneLio.Domain.BO.Sms
{
	[DataContract]
	public sealed class SmsServiceConfiguration
	{
		public SmsServiceConfiguration(
			int port, string gate, string password, string login, string company, string apiKey,
			string proxyUri = null, string senderPhone = null, bool useAlternativeDelivery = false)
		{
			Port = port;
			Gate = gate;
			Password = password;
			Login = login;
			Company = company;
			ApiKey = apiKey;
			ProxyUri = proxyUri;
			SenderPhone = senderPhone;
			UseAlternativeDelivery = useAlternativeDelivery;
		}

		[DataMember(IsRequired = true)]
		public string Company { get; set; }

		[DataMember(IsRequired = false)]
		public string Login { get; set; }

		[DataMember(IsRequired = false)]
		public string Password { get; set; }

		[DataMember(IsRequired = false)]
		public string ApiKey { get; set; }

		[DataMember(IsRequired = true)]
		public string Gate { get; set; }

		[DataMember(IsRequired = true)]
		public int Port { get; set; }

		[DataMember(IsRequired = false)]
		public string ProxyUri { get; set; }

		[DataMember(IsRequired = false)]
		public string SenderPhone { get; set; }

		[DataMember(IsRequired = false)]
		public bool UseAlternativeDelivery { get; set; }

		/// <summary>
		/// Password and ApiKey go through Util.Mask, and ProxyUri is left out. The
		/// alternative-delivery suffix is null when the flag is off, and a null interpolates as
		/// nothing.
		/// </summary>
		public override string ToString()
		{
			var alternativeDelivery = UseAlternativeDelivery ? ", AlternativeDelivery [Yes]" : null;

			return $"Company [{Company}], Login [{Login}], Password [{Util.Mask(Password)}], Gate [{Gate}], Port [{Port}], ApiKey [{Util.Mask(ApiKey)}], SenderPhone [{SenderPhone}]{alternativeDelivery}";
		}

		/// <summary>
		/// Updates the connection fields but leaves Company and UseAlternativeDelivery as they are.
		/// An omitted proxyUri or senderPhone resets that value to null.
		/// </summary>
		public void ChangeConfiguration(int port, string gate, string password, string login, string apiKey, string proxyUri = null, string senderPhone = null)
		{
			Port = port;
			Gate = gate;
			Password = password;
			Login = login;
			ApiKey = apiKey;
			ProxyUri = proxyUri;
			SenderPhone = senderPhone;
		}
	}

	public static class SmsServiceConfigurationExtension
	{
		#region Methods

		/// <summary>
		/// Shared by every Encrypt and Decrypt call, and set only in the static constructor.
		/// </summary>
		private static readonly System.Security.Cryptography.SymmetricAlgorithm DefaultAlgorithm;

		static SmsServiceConfigurationExtension()
		{
			if(CommonServiceLocator.ServiceLocator.IsLocationProviderSet &&
				CommonServiceLocator.ServiceLocator.Current
					.GetInstance<Common.Config.ISettingsFromDbProvider>()
					.TryGet<Service.Contracts.Data.BizSettings.EncryptionParameters[]>("LegalEntity.SmsProviderConfiguration.Encryption", out var encryptionSettings) &&
				!encryptionSettings.IsNullOrEmpty())
			{
				// For entries with Ids 1, 3 and 2, the entry with Id 3 is used. If several entries
				// share the highest Id, First takes the earliest one in the array.
				var defaultParametersId = encryptionSettings.Max(x => x.Id);
				var defaultParameters = encryptionSettings.First(p => p.Id == defaultParametersId);
				DefaultAlgorithm = Common.CryptographyHelper.InitializeAlgorithm(defaultParameters.Password, defaultParameters.Salt);
			}

			if(DefaultAlgorithm == null)
			{
				Common.Logging.DaldeZaLogManager.GetLogger(nameof(SmsServiceConfigurationExtension), "Notifications")
				       .Warn("Unable to get " +
				             "LegalEntity.SmsProviderConfiguration encryption settings from database." +
				             " App.config settings are used.");
				// A missing password becomes an empty string, while the salt is passed on as read,
				// even if it is null.
				var password = Common.ConfigHelper.Instance.GetValue("AccessTokenPassword", "overridableAppSettings") ?? string.Empty;
				var salt = Common.ConfigHelper.Instance.GetValue("AccessTokenSalt", "overridableAppSettings");

				DefaultAlgorithm = Common.CryptographyHelper.InitializeAlgorithm(password, salt);
			}
		}

		/// <summary>
		/// Decrypts with the shared algorithm and then parses the resulting JSON into a
		/// configuration.
		/// </summary>
		public static SmsServiceConfiguration Decrypt(this string config)
		{
			return Common.CryptographyHelper.Decrypt(DefaultAlgorithm, config).FromJson<SmsServiceConfiguration>();
		}

		public static string Encrypt(this SmsServiceConfiguration config)
		{
			return Common.CryptographyHelper.Encrypt(DefaultAlgorithm, config.ToJson());
		}
		#endregion
	}
}
