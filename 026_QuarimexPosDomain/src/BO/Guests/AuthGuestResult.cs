namespace Quarimex.Pos.Domain.BO.Guests
{
	/// <summary>
	/// Содержит информацию о результате авторизации клиента.
	/// </summary>
	public sealed class AuthGuestResult
	{
		/// <summary>
		/// Success constructor without card data, so CardTrack and CardNumber stay null.
		/// </summary>
		public AuthGuestResult(Guest guest, string authCredential, AuthType authType)
		{
			Success = true;

			Guest = guest;
			AuthCredential = authCredential;
			AuthType = authType;
		}

		public AuthGuestResult(Guest guest, string authCredential, AuthType authType, string cardTrack, string cardNumber)
		{
			// HasFlag means any flag combination that includes CardNumber or CardTrack is
			// accepted, for example CardNumber together with a phone flag.
			if (!authType.HasFlag(AuthType.CardNumber) && !authType.HasFlag(AuthType.CardTrack))
				throw new System.InvalidOperationException("This ctor can be used only for authorization with card");

			Success = true;
			Guest = guest;
			AuthCredential = authCredential;
			AuthType = authType;
			CardTrack = cardTrack;
			CardNumber = cardNumber;
		}

		/// <summary>
		/// Failure result: Guest, AuthCredential and the card fields stay null, and AuthType keeps
		/// its default value.
		/// </summary>
		public AuthGuestResult(string errorMessage)
		{
			Success = false;
			ErrorMessage = errorMessage;
		}

		/// <summary>
		/// Возвращает признак успешной авторизации.
		/// </summary>
		public bool Success { get; }

		/// <summary>
		/// Возвращает авторизованного гостя.
		/// </summary>
		public Guest Guest { get; }

		/// <summary>
		/// Возвращает идентификацию гостя согласно какой был выполнен поиск.
		/// </summary>
		public string AuthCredential { get; }

		/// <summary>
		/// Возвращает способ поиска, каким была выполнена идентификация. Гость мог быть найден и с помощью другого способа, но по запросу был выполнен именно с помощью этого.
		/// </summary>
		public AuthType AuthType { get; }

		/// <summary>
		/// Возвращает или задает сообщение об ошибке.
		/// </summary>
		public string ErrorMessage { get; }

		/// <summary>
		/// Возвращает дорожку карты (полную).
		/// </summary>
		public string CardTrack { get; }

		/// <summary>
		/// Возвращает номер карты
		/// </summary>
		public string CardNumber { get; }

		public override string ToString()
		{
			// The output includes the full card track, so care is needed wherever this string is
			// logged.
			return $"{Guest}: {AuthCredential}(searchScope {AuthType}),cardTrack:{CardTrack}";
		}
	}
}
