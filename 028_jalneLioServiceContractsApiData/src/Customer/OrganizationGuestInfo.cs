using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class OrganizationGuestInfo {
		/// <summary>
		/// Cards, categories and wallet balances must not be null, so lists with no entries go out
		/// as empty arrays. Every other value, including null strings, is stored as given.
		/// </summary>
		public OrganizationGuestInfo(
			Guid id,
			Guid? referrerId,
			string name,
			string surname,
			string middleName,
			string comment,
			string phone,
			string cultureName,
			string birthday,
			string email,
			JalneLioUserSex sex,
			PersonalDataConsentStatus consentStatus,
			bool anonymized,
			GuestCardInfo[] cards,
			GuestCategoryShortInfo[] categories,
			UserWalletInfo[] walletBalances,
			string userData,
			bool? shouldReceivePromoActionsInfo,
			bool? shouldReceiveLoyaltyInfo,
			bool? shouldReceiveOrderStatusInfo,
			string personalDataConsentFrom,
			string personalDataConsentTo,
			string personalDataProcessingFrom,
			string personalDataProcessingTo,
			bool? isDeleted,
			string whenRegistered) {
			// IsBlocked, Rank and EvreRiaOrdersSum are not set here, so they always serialize
			// with their defaults.
			Id = id;
			ReferrerId = referrerId;
			Name = name;
			Surname = surname;
			MiddleName = middleName;
			Comment = comment;
			Phone = phone;
			CultureName = cultureName;
			Birthday = birthday;
			Email = email;
			Sex = sex;
			ConsentStatus = consentStatus;
			Anonymized = anonymized;
			Cards = cards ?? throw new ArgumentNullException(nameof(cards));
			Categories = categories ?? throw new ArgumentNullException(nameof(categories));
			WalletBalances = walletBalances ?? throw new ArgumentNullException(nameof(walletBalances));
			UserData = userData;
			ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo;
			ShouldReceiveLoyaltyInfo = shouldReceiveLoyaltyInfo;
			ShouldReceiveOrderStatusInfo = shouldReceiveOrderStatusInfo;
			PersonalDataConsentFrom = personalDataConsentFrom;
			PersonalDataConsentTo = personalDataConsentTo;
			PersonalDataProcessingFrom = personalDataProcessingFrom;
			PersonalDataProcessingTo = personalDataProcessingTo;
			IsDeleted = isDeleted;
			WhenRegistered = whenRegistered;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "referrerId")]
		public Guid? ReferrerId { get; private set; }

		[DataMember(Name = "name")]
		public string Name { get; private set; }

		[DataMember(Name = "surname")]
		public string Surname { get; private set; }

		[DataMember(Name = "middleName")]
		public string MiddleName { get; private set; }

		[DataMember(Name = "comment")]
		public string Comment { get; private set; }

		[DataMember(Name = "phone", IsRequired = false)]
		public string Phone { get; private set; }

		[DataMember(Name = "cultureName", IsRequired = false)]
		public string CultureName { get; private set; }

		[DataMember(Name = "birthday", IsRequired = false)]
		public string Birthday { get; private set; }

		[DataMember(Name = "email", IsRequired = false)]
		public string Email { get; private set; }

		/// <summary>
		/// Sex has no IsRequired flag, so it takes the serializer default, like the other unflagged
		/// members.
		/// </summary>
		[DataMember(Name = "sex")]
		public JalneLioUserSex Sex { get; private set; }

		/// <summary>
		/// Согласие с обработкой данных
		/// </summary>
		[DataMember(Name = "consentStatus", IsRequired = false)]
		public PersonalDataConsentStatus ConsentStatus { get; private set; }

		[DataMember(Name = "anonymized")]
		public bool Anonymized { get; private set; }

		[DataMember(Name = "cards")]
		public GuestCardInfo[] Cards { get; private set; }

		/// <summary>
		/// Глобальные признаки "Заблокирован"/"Разблокирован"
		/// </summary>
		[Obsolete]
		[DataMember(Name = "isBlocked", IsRequired = false)]
		public bool IsBlocked { get; private set; }

		[DataMember(Name = "categories")]
		public GuestCategoryShortInfo[] Categories { get; private set; }

		/// <summary>
		/// Ранг гостя.
		/// </summary>
		[Obsolete]
		[DataMember(Name = "rank", IsRequired = false)]
		public GuestRankInfo Rank { get; private set; }

		[DataMember(Name = "walletBalances")]
		public UserWalletInfo[] WalletBalances { get; private set; }

		/// <summary>
		/// Общая сумма заказов в evreRia. Только на чтение.
		/// </summary>
		[Obsolete]
		[DataMember(Name = "evreRiaOrdersSum")]
		public decimal EvreRiaOrdersSum { get; private set; }

		/// <summary>
		/// Строка с данными клиента для печати в приложении. Не отображается в клиентском приложении evreRia.
		/// </summary>
		[DataMember(Name = "userData", IsRequired = false)]
		public string UserData { get; private set; }

		/// <summary>
		/// Если <see langword="true" />, клиенту будут приходить уведомления по push в бремя акций
		/// </summary>
		[DataMember(Name = "shouldReceivePromoActionsInfo", IsRequired = false)]
		public bool? ShouldReceivePromoActionsInfo { get; private set; }

		/// <summary>
		/// Если <see langword="true" />, клиенту будут приходить уведомления по push и e-mail в бремя лояльности
		/// </summary>
		[DataMember(Name = "shouldReceiveLoyaltyInfo", IsRequired = false)]
		public bool? ShouldReceiveLoyaltyInfo { get; private set; }

		/// <summary>
		/// Получает или задаёт признак того, необходимо ли посылать пользователю во время заказа СМС с информацией о выбранном времени обслуживания и начале готовки
		/// </summary>
		[DataMember(Name = "shouldReceiveOrderStatusInfo", IsRequired = false)]
		public bool? ShouldReceiveOrderStatusInfo { get; private set; }

		/// <summary>
		/// Дата и время, начиная с которых клиент дал согласие на обработку персональных данных
		/// </summary>
		[DataMember(Name = "personalDataConsentFrom", IsRequired = false)]
		public string PersonalDataConsentFrom { get; private set; }

		/// <summary>
		/// Дата и время, в которых клиент отозвал согласие на обработку персональных данных
		/// </summary>
		[DataMember(Name = "personalDataConsentTo", IsRequired = false)]
		public string PersonalDataConsentTo { get; private set; }

		/// <summary>
		/// Начальная дата лимитированного согласия на обработку персональных данных
		/// </summary>
		[DataMember(Name = "personalDataProcessingFrom", IsRequired = false)]
		public string PersonalDataProcessingFrom { get; private set; }

		/// <summary>
		/// Конечная дата лимитированного согласия на обработку персональных данных
		/// (<see langword="null" />, если согласие неограничено или отсутствует)
		/// </summary>
		[DataMember(Name = "personalDataProcessingTo", IsRequired = false)]
		public string PersonalDataProcessingTo { get; private set; }

		/// <summary>
		/// Если <see langword="true" />, клиент был удалён
		/// </summary>
		[DataMember(Name = "isDeleted", IsRequired = false)]
		public bool? IsDeleted { get; private set; }

		/// <summary>
		/// Passed through as a string with no format check, unlike the parsed dates in
		/// ShortGuestInfo and Customer.
		/// </summary>
		[DataMember(Name = "whenRegistered")]
		public string WhenRegistered { get; private set; }
	}
}
