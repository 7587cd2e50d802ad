using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Настройки блокировки входа
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class LoginLockoutSettings
    {
        /// <summary>
        /// Включена ли блокировка входа. 
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Время блокировки в минутах
        /// </summary>
        [DataMember]
        [ProtoMember(2)]
        public int DurationInMinutes { get; set; }

        /// <summary>
        /// Число попыток входа за определенный интервал времени, после достижения которого сервер блокирует вход
        /// </summary>
        [DataMember]
        [ProtoMember(3)]
        public int FailedAttemptsLimit { get; set; }

        /// <summary>
        /// Интервал времени в минутах для подсчета неудачных попыток входа, после превышения которых включается блокировка.
        /// </summary>
        [DataMember]
        [ProtoMember(4)]
        public int FailedAttemptsWindowInMinutes { get; set; }

        /// <summary>
        /// No range checks; zero or negative minutes and limits are stored as given.
        /// </summary>
        public LoginLockoutSettings(bool isEnabled, int durationInMinutes, int failedAttemptsLimit, int failedAttemptsWindowInMinutes)
        {
	        IsEnabled = isEnabled;
            DurationInMinutes = durationInMinutes;
            FailedAttemptsLimit = failedAttemptsLimit;
            FailedAttemptsWindowInMinutes = failedAttemptsWindowInMinutes;
        }

        /// <summary>
        /// Needed by the serializers, which build the object without the public constructor and
        /// then set the properties.
        /// </summary>
        private LoginLockoutSettings()
        {
            // https://stackoverflow.com/questions/3506511/should-all-wcf-data-contract-types-have-a-default-constructor
        }
    }
}
