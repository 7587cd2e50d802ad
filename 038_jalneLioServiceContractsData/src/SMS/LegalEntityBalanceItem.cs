using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
	/// <summary>
	/// Baланс юр.лица на sms-сервисе
	/// </summary>
	[DataContract]
	[ProtoContract]
	public sealed class LegalEntityBalanceItem
	{
		/// <summary>
		/// Id юр.лица
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid LegalEntityId { get; set; }

		/// <summary>
		/// Имя юр.лица.
		/// </summary>
		[DataMember]
		[ProtoMember(2, IsRequired = false)]
		public string LegalEntityName { get; set; }

		/// <summary>
		/// Количество ресторанов в юр.лице
		/// </summary>
		[DataMember]
		[ProtoMember(3, IsRequired = false)]
		public int OrganizationCount { get; set; }

		/// <summary>
		/// Кол-во sms на текущем юр.лице.
		/// </summary>
		[DataMember]
		[ProtoMember(4, IsRequired = false)]
		public int SmsBalance { get; set; }

		/// <summary>
		/// Отправитель дополнительных услуг. Если кошелек не прикреплен к шаблону - null.
		/// </summary>
		[DataMember]
		[ProtoMember(5, IsRequired = false)]
		public string SubscriptionSmsSenderName { get; set; }

		/// <summary>
		/// Отправитель доставки. Если кошелек не прикреплен к шаблону - null.
		/// </summary>
		[DataMember]
		[ProtoMember(6, IsRequired = false)]
		public string DeliverySmsSenderName { get; set; }

		/// <summary>
		/// Отправитель сервисных сообщений.
		/// </summary>
		[DataMember]
		[ProtoMember(7, IsRequired = false)]
		public string ServiceSmsSenderName { get; set; }

		/// <summary>
		/// Почтовый адрес юр.лица
		/// </summary>
		[DataMember]
		[ProtoMember(8, IsRequired = false)]
		public string LegalEntityEmail { get; set; }

		/// <summary>
		/// Тип провайдера sms
		/// </summary>
		[DataMember]
		[ProtoMember(9, IsRequired = false)]
		public SmsProviders SmsProvider { get; set; }

		/// <summary>
        /// Признак использования кастомной конфигурации провайдера для sms
		/// </summary>
		[DataMember]
		[ProtoMember(10, IsRequired = false)]
		public bool UseCustomProviderConfiguration { get; set; }
		
		/// <summary>
        /// Конфигурация кастомного провайдера для sms
		/// </summary>
		[DataMember]
		[ProtoMember(11, IsRequired = false)]
		public SmsServiceConfigurationWrapper SmsServiceConfiguration { get; set; }

		/// <summary>
        /// Признак - может ли текущая группа прав из Биза управлять балансом юр лица для sms
		/// </summary>
		[DataMember]
		[ProtoMember(12, IsRequired = false)]
		public bool CanManageSmsBalance { get; set; }
	}
}
