using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
	/// <summary>
	/// Setters are private; values come only from the constructor or a serializer.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class SmsServiceConfiguration
	{
		/// <summary>
		/// компания для подключения
		/// </summary>
        [DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public string Company { get; private set; }

		/// <summary>
		/// имя пользователя для подключения
		/// </summary>
        [DataMember(IsRequired = false)]
		[ProtoMember(2, IsRequired = false)]
		public string Login { get; private set; }

		/// <summary>
		/// пароль пользователя для подключения
		/// </summary>
        [DataMember(IsRequired = false)]
		[ProtoMember(3, IsRequired = false)]
		public string Password { get; private set; }

		/// <summary>
		/// Api-ключ для подключения, у некоторых провайдеров используется вместо логина/пароля
		/// </summary>
        [DataMember(IsRequired = false)]
		[ProtoMember(4, IsRequired = false)]
		public string ApiKey { get; private set; }

		/// <summary>
		/// шлюз
		/// </summary>
        [DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public string Gate { get; private set; }

		/// <summary>
		/// порт шлюза
		/// </summary>
        [DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public int Port { get; private set; }

		/// <summary>
        /// Точка выхода сервиса рассылок
		/// </summary>
        [DataMember(IsRequired = false)]
		[ProtoMember(7, IsRequired = false)]
		public string SenderPhone { get; private set; }

		/// <summary>
        /// флаг, определяющий, можно ли доставлять сообщение через sms.ru, если не удалось доставить через mainGate+backupGate
		/// </summary>
        [DataMember(IsRequired = false)]
		[ProtoMember(8, IsRequired = false)]
		public bool UseAlternativeDelivery { get; private set; }

		/// <summary>
		/// Private constructor kept for serializers.
		/// </summary>
		private SmsServiceConfiguration()
		{
		}

		/// <summary>
		/// No validation; which of login, password and API key are needed depends on the provider,
		/// and only Company, Gate and Port are marked required.
		/// </summary>
		public SmsServiceConfiguration(string company, string login, string password, string apiKey, string gate, int port, string senderPhone, bool useAlternativeDelivery)
		{
			Company = company;
			Login = login;
			Password = password;
			ApiKey = apiKey;
			Gate = gate;
			Port = port;
			SenderPhone = senderPhone;
			UseAlternativeDelivery = useAlternativeDelivery;
		}
	}
}
