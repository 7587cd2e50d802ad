using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Accounts
{
	/// <summary>
	/// Представляет данные о пользователе бизнеса
	/// </summary>
	[DataContract]
	[ProtoContract]
	public sealed class DaldeZaAccountInfo
	{
		/// <summary>
		/// Ид пользовательского бизнеса
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

		/// <summary>
		/// Имя часового пояса в формате TZDB
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string TimeZoneId { get; set; }

		/// <summary>
		/// Логин VARCHAR(99). Соответствует AspNet.IdentityUser.UserName
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string UserName { get; set; }

        /// <summary>
        /// Имя или фамилия VARCHAR(99), желательно добавлять и то и то
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// телефон
        /// </summary>
        [DataMember]
        [ProtoMember(5)]
        public string Phone { get; set; }

        /// <summary>
        /// Имя культуры - eg. 'ru-RU'
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public string CultureName { get; set; }

		/// <summary>
		/// Глобальные страновые роли
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public DaldeZaGlobalRoles GlobalRoles { get; set; }

		/// <summary>
		/// Аккаунт активирован или нет
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public bool IsActivated { get; set; }

		/// <summary>
		/// Удален или не удален
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Уникальный строковый идентификатор аккаунта для внешних приложений
        /// </summary>
        [DataMember]
        [ProtoMember(10)]
        public string IdForExternalApplications { get; set; }

        /// <summary>
        /// Tag 11 follows IdForExternalApplications (10); DisplayName takes 12.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(11, IsRequired = true)]
        public int PasswordVersion { get; set; } = 0;

        /// <summary>
        /// Has no DataMember or ProtoMember, so neither serializer carries it; after
        /// deserialization it is always null.
        /// </summary>
        public string TwoFactorSecretCode { get; set; }

        /// <summary>
        /// Отображаемое имя пользователя (имя и логин)
        /// </summary>
        [DataMember]
        [ProtoMember(12)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Leaves out TwoFactorSecretCode and PasswordVersion.
        /// </summary>
        public override string ToString()
        {
            return $"UserName:{UserName} Phone:{Phone} Id:{Id}";
        }

        /// <summary>
        /// Serializers use this constructor, so a message that omits nothing still starts from
        /// IsActivated true before fields are applied.
        /// </summary>
        private DaldeZaAccountInfo() { IsActivated = true; }

		/// <summary>
		/// Only Id, TimeZoneId, UserName and the two flags are required; the optional strings
		/// default to null.
		/// </summary>
		public DaldeZaAccountInfo(
			Guid id,
			string timeZoneId,
			string userName,
			bool isActivated, 
			bool isDeleted, 
			DaldeZaGlobalRoles globalRoles = DaldeZaGlobalRoles.None,
		    int passwordVersion = 0, 
			string name = null, 
			string phone = null, 
			string cultureName = null, 
			string idForExternalApplications = null, 
			string twoFactorSecretCode = null,
		    string displayName = null)
		{
			Id = id;
			TimeZoneId = timeZoneId;
			UserName = userName;
            Name = name;
			Phone = phone;
			CultureName = cultureName;
			GlobalRoles = globalRoles;
			IsActivated = isActivated;
			IsDeleted = isDeleted;
			IdForExternalApplications = idForExternalApplications;
		    PasswordVersion = passwordVersion;
			TwoFactorSecretCode = twoFactorSecretCode;
		    DisplayName = displayName;
        }
		     
    }
}
