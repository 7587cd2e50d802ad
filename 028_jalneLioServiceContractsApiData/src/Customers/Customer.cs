using System;
using System.Globalization;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;
using Brarovo.Framework.Common;

namespace jalneLio.Service.Contracts.Api.Data.Customers {
	[DataContract]
	public class Customer {
		/// <summary>
		/// Addresses starts as an empty array, so a new customer never has null addresses unless
		/// set later.
		/// </summary>
		public Customer() {
			Addresses = new CustomerAddress[0];
		}

		/// <summary>
		/// Chains to the parameterless constructor so the empty address array is still set.
		/// </summary>
		public Customer(string phone)
			: this() {
			Phone = phone;
		}

		/// <summary>
		/// Идентификатор id клиента в braratro Office
		/// </summary>
		[DataMember(Name = "id", IsRequired = false)]
		public Guid? Id { get; set; }

		/// <summary>
		/// Если <see langword="true" />, клиент был удалён
		/// </summary>
		[DataMember(Name = "isDeleted", IsRequired = false)]
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Идентификатор id клиента в braratro Front
		/// </summary>
		[DataMember(Name = "externalId", IsRequired = false)]
		public Guid? ExternalId { get; set; }

		/// <summary>
		/// Имя клиента.	
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Фамилия клиента.	
		/// </summary>
		[DataMember(Name = "surName", IsRequired = false)]
		public string SurName { get; set; }

		[DataMember(Name = "nick", IsRequired = false)]
		public string Nick { get; set; }

		[DataMember(Name = "comment", IsRequired = false)]
		public string Comment { get; set; }

		/// <summary>
		/// Phone is optional on the wire; it appears in ToString as the main readable key.
		/// </summary>
		[DataMember(Name = "phone", IsRequired = false)]
		public string Phone { get;set; }

		/// <summary>
		/// Поле доступно только на запись.
		/// Для чтения используется поле <see cref="Customer.Addresses"/>
		/// </summary>
		[DataMember(Name = "cardNumber", IsRequired = false)]
		public string CardNumber { get; set; }

		[DataMember(Name = "addresses", IsRequired = false)]
		public CustomerAddress[] Addresses { get; set; }

		[DataMember(Name = "cultureName", IsRequired = false)]
		public string CultureName { get; set; }

		[DataMember(Name = "favouriteDish", IsRequired = false)]
		public string FavouriteDish { get; set; }

		/// <summary>
		/// Written as dd.MM.yyyy, for example 5 March 1990 as "05.03.1990". Reading goes through
		/// DateTimeUtils.ParseNullableDateTime, so accepted input is set there, not here.
		/// </summary>
		[DataMember(Name = "birthday", IsRequired = false)]
		public string BirthdayString
		{
			get => Birthday?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			set => Birthday = DateTimeUtils.ParseNullableDateTime(value);
		}

		/// <summary>
		/// Kept off the wire; only the string form above is serialized.
		/// </summary>
		[IgnoreDataMember]
		public DateTime? Birthday { get; set; }

		[DataMember(Name = "email", IsRequired = false)]
		public string Email { get; set; }

		[DataMember(Name = "middleName", IsRequired = false)]
		public string MiddleName { get; set; }


		/// <summary>
		/// Если <see langword="true" />, клиенту будут приходить уведомления по push в бремя акций
		/// </summary>
		[DataMember(Name = "shouldReceivePromoActionsInfo", IsRequired = false)]
		public bool? ShouldReceivePromoActionsInfo { get; set; }

		/// <summary>
		/// Если <see langword="true" />, клиенту будут приходить уведомления по push и e-mail в бремя лояльности
		/// </summary>
		[DataMember(Name = "shouldReceiveLoyaltyInfo", IsRequired = false)]
		public bool? ShouldReceiveLoyaltyInfo { get; set; }

		/// <summary>
		/// Получает или задаёт признак того, необходимо ли посылать пользователю во время заказа СМС с информацией о выбранном времени обслуживания и начале готовки
		/// </summary>
		[DataMember(Name = "shouldReceiveOrderStatusInfo", IsRequired = false)]
		public bool? ShouldReceiveOrderStatusInfo { get; set; }

		/// <summary>
		/// Дата и время, начиная с которых клиент дал согласие на обработку персональных данных
		/// </summary>
		[DataMember(Name = "personalDataConsentFrom", IsRequired = false)]
		public string PersonalDataConsentFromString
		{
			get => PersonalDataConsentFrom?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			set => PersonalDataConsentFrom = DateTimeUtils.ParseNullableDateTime(value);
		}

		[IgnoreDataMember]
		public DateTime? PersonalDataConsentFrom { get; set; }

		/// <summary>
		/// Дата и время, в которых клиент отозвал согласие на обработку персональных данных
		/// </summary>
		[DataMember(Name = "personalDataConsentTo", IsRequired = false)]
		public string PersonalDataConsentToString
		{
			get => PersonalDataConsentTo?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			set => PersonalDataConsentTo = DateTimeUtils.ParseNullableDateTime(value);
		}

		[IgnoreDataMember]
		public DateTime? PersonalDataConsentTo { get; set; }

		/// <summary>
		/// Начальная дата лимитированного согласия на обработку персональных данных
		/// </summary>
		[DataMember(Name = "personalDataProcessingFrom", IsRequired = false)]
		public string PersonalDataProcessingFromString
		{
			get => PersonalDataProcessingFrom?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			set => PersonalDataProcessingFrom = DateTimeUtils.ParseNullableDateTime(value);
		}

		[IgnoreDataMember]
		public DateTime? PersonalDataProcessingFrom { get; set; }

		/// <summary>
		/// Конечная дата лимитированного согласия на обработку персональных данных
		/// (<see langword="null" />, если согласие неограничено или отсутствует)
		/// </summary>
		[DataMember(Name = "personalDataProcessingTo", IsRequired = false)]
		public string PersonalDataProcessingToString
		{
			get => PersonalDataProcessingTo?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			set => PersonalDataProcessingTo = DateTimeUtils.ParseNullableDateTime(value);
		}

		[IgnoreDataMember]
		public DateTime? PersonalDataProcessingTo { get; set; }

		[DataMember(Name = "sex", IsRequired = false)]
		public JalneLioUserSex Sex { get; set; }

		[DataMember(Name = "imageId", IsRequired = false)]
		public Guid? ImageId { get; set; }

		/// <summary>
		/// Optional and non-nullable, so a missing balance reads as zero.
		/// </summary>
		[DataMember(Name = "balance", IsRequired = false)]
		public decimal Balance { get; set; }

		/// <summary>
		/// Глобальные признаки "Заблокирован"/"Разблокирован"
		/// </summary>
		[Obsolete("This property is obsolete.")]
		[DataMember(Name = "isBlocked", IsRequired = false)]
		public bool IsBlocked { get; set; }

		[DataMember(Name = "anonymized", IsRequired = false)]
		public bool Anonymized { get; set; }

        [DataMember(Name = "consentStatus", IsRequired = false)]
        public PersonalDataConsentStatus ConsentStatus { get; set; }

		/// <summary>
		/// Gives only ids, phone and card number, for log lines; names and other personal fields
		/// are left out.
		/// </summary>
		public override string ToString() {
			return $"rmsId: {Id}, externalId: {ExternalId}, phone: {Phone}, card: {CardNumber}";
		}
	}
}
