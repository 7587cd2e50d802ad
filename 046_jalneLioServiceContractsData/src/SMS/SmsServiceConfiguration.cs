/*
 * Immutable set of SMS gateway connection settings: a company profile, an optional login, password
 * and API key, and a required gate and port. Code can set the values only through the constructor.
 * The private setters still let DataContract deserialization fill them without calling the
 * constructor.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// Конфигурация для отправки СМС
    /// </summary>
    [DataContract]
    public class SmsServiceConfiguration
    {
        /// <summary>
        /// No argument is checked here, so null or empty strings and any port number are stored as
        /// given. Required values are enforced only by the serializer's IsRequired flags when
        /// reading input.
        /// </summary>
        public SmsServiceConfiguration(string company, string login, string password, string apiKey, string gate, int port)
        {
            Company = company;
            Login = login;
            Password = password;
            ApiKey = apiKey;
            Gate = gate;
            Port = port;
        }

        /// <summary>
        /// Профиль IP
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Company { get; private set; }

        /// <summary>
        /// Логин
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Login { get; private set; }

        /// <summary>
        /// Пароль
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Password { get; private set; }

        /// <summary>
        /// Ключ API
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ApiKey { get; private set; }

        /// <summary>
        /// Шлюз
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Gate { get; private set; }

        /// <summary>
        /// Порт
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Port { get; private set; }
    }
}
