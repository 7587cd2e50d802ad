using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customers {
	// ReSharper disable once ClassNeverInstantiated.Global
	[DataContract]
	public class GuestsChangedSubscriptionInfo {

		/// <summary>
		/// The flag parameters are not in property order: the category flag comes before the
		/// balance flag, so positional callers must follow this signature. The last two arrive as
		/// bool, so a constructed instance never holds null in them.
		/// </summary>
		public GuestsChangedSubscriptionInfo( Guid id, string url, string batchUrl, Guid organizationId, bool onGuestCategoryChanged, bool onUserWalletBalanceChanged, bool onMagnetCardChanged, bool onGuestParticipationInProgramChanged ) {
			Id = id;
			Url = url;
			BatchUrl = batchUrl;
			// Id, Url, BatchUrl and OrganizationId have private setters, so only this constructor
			// or a serializer fills them. The flags stay publicly settable.
			OrganizationId = organizationId;
			OnGuestCategoryChanged = onGuestCategoryChanged;
			OnUserWalletBalanceChanged = onUserWalletBalanceChanged;
			// OnMagnetCardChanged and OnGuestParticipationInProgramChanged are bool?, so a missing
			// key reads as null. The two plain bool flags read as false instead.
			OnMagnetCardChanged = onMagnetCardChanged;
			OnGuestParticipationInProgramChanged = onGuestParticipationInProgramChanged;
		}

		/// <summary>
		/// Id подписки на изменения.
		/// </summary>
		[DataMember( Name = "id", IsRequired = true )]
		public Guid Id { get; private set; }

		/// <summary>
		/// URL для обновления гостей.
		/// </summary>
		[DataMember( Name = "url", IsRequired = true )]
		public string Url { get; private set; }

		/// <summary>
		/// URL для обновления гостей пачками.
		/// </summary>
		[DataMember( Name = "batchUrl", IsRequired = false )]
		public string BatchUrl { get; private set; }

		/// <summary>
		/// ID организации, к которой привязана подписка на изменения гостей.
		/// </summary>
		[DataMember( Name = "organizationId", IsRequired = true )]
		public Guid OrganizationId { get; private set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>балансе</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onUserWalletBalanceChanged", IsRequired = false )]
		public bool OnUserWalletBalanceChanged { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>категории</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onGuestCategoryChanged", IsRequired = false )]
		public bool OnGuestCategoryChanged { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>UID карте</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onMagnetCardChanged", IsRequired = false )]
		public bool? OnMagnetCardChanged { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>участии в программе</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onGuestParticipationInProgramChanged", IsRequired = false )]
		public bool? OnGuestParticipationInProgramChanged { get; set; }
	}

	/// <summary>
	/// Информация о подписке на обновление гостей.
	/// </summary>
	[DataContract]
	public class GuestsChangedSubscriptionRequest : IGuestsChangedSubscriptionRequest {

		/// <summary>
		/// Id подписки на изменения. Для выполнения запроса нужно сформировать <see cref="GuestsChangedSubscriptionRequest" />, прописав требуемые свойства OnSomethingChanged в соответствии с каналом websocket.
		/// </summary>
		[IgnoreDataMember]
		// ReSharper disable once ConvertToAutoPropertyWhenPossible
		public Guid? Id => null;

		/// <summary>
		/// URL для обновления гостей.
		/// </summary>
		[DataMember( Name = "url", IsRequired = true )]
		public string Url { get; set; }

		/// <summary>
		/// URL для обновления гостей пачками.
		/// </summary>
		[DataMember( Name = "batchUrl", IsRequired = false )]
		public string BatchUrl { get; set; }

		/// <summary>
		/// Пароль для подписки.
		/// </summary>
		[DataMember( Name = "subscriptionPassword", IsRequired = false )]
		public string SubscriptionPassword { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>балансе</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onUserWalletBalanceChanged", IsRequired = false )]
		public bool? OnUserWalletBalanceChanged { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>категории</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onGuestCategoryChanged", IsRequired = false )]
		public bool? OnGuestCategoryChanged { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>UID карте</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onMagnetCardChanged", IsRequired = false )]
		public bool? OnMagnetCardChanged { get; set; }

		/// <summary>
		/// Следует ли отправлять изменения о <strong>участии в программе</strong> гостей на url.
		/// </summary>
		[DataMember( Name = "onGuestParticipationInProgramChanged", IsRequired = false )]
		public bool? OnGuestParticipationInProgramChanged { get; set; }
	}

	/// <summary>
	/// Запрос о состоянии кошельков гостей.
	/// </summary>
	[DataContract]
	public class GuestWalletsRequest {
		/// <summary>
		/// Kept for serializers. Code must go through the params constructor.
		/// </summary>
		private GuestWalletsRequest() {
		}

		/// <summary>
		/// For example, new GuestWalletsRequest(a, b) gives two ids. A call with no arguments gives
		/// an empty array, while an explicit null array stays null.
		/// </summary>
		public GuestWalletsRequest( params Guid[] guestIds ) {
			GuestIds = guestIds;
		}

		/// <summary>
		/// Required on the wire. An empty array satisfies it, but an absent key fails
		/// deserialization.
		/// </summary>
		[DataMember( Name = "guestIds", IsRequired = true )]
		public Guid[] GuestIds { get; set; }
	}
}
