using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Accounts;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Server-wide settings sent to clients. Setters stay public for serializers, while code builds
    /// instances through the full constructor.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class ServerSettings
    {
        [DataMember]
        [ProtoMember(1)]
        public bool CustomCounterSettingsAreVisibleForUsers { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string ServerCultureName { get; set; }

        /// <summary>
        /// Индикатор того, нужно ли при удалении сразу удалять информацию о ресторане из БД, или просто помечать на удаление.
        /// Для internal можно удалять сразу, для остальных используется логика старого braratro.net: когда спустя 3 часа после пометки
        /// все pos-ы ресторана становятся offline, вызывается удаление
        /// </summary>
        [DataMember]
        [ProtoMember(3)]
        public bool IsCompanyPhysicalDeletionAllowed { get; set; }

        /// <summary>
        /// Настройки ограничения попыток входа серверного пользователя
        /// </summary>
        [DataMember]
        [ProtoMember(4)]
        public LoginLockoutSettings LoginLockoutSettings { get; set; }

        /// <summary>
        /// Every setting is given at once, so a constructed instance never has some values left at
        /// defaults by accident.
        /// </summary>
        public ServerSettings(bool customCounterSettingsAreVisibleForUsers
            , string serverCultureName
            , bool isCompanyPhysicalDeletionAllowed
            , LoginLockoutSettings loginLockoutSettings
        )
        {
            CustomCounterSettingsAreVisibleForUsers = customCounterSettingsAreVisibleForUsers;
            ServerCultureName = serverCultureName;
            IsCompanyPhysicalDeletionAllowed = isCompanyPhysicalDeletionAllowed;
            LoginLockoutSettings = loginLockoutSettings;
        }

		/// <summary>
		/// Private constructor used only by serializers, which then fill the public setters.
		/// </summary>
		private ServerSettings() { }
	}
}
