namespace jalneLio.Service.Contracts.Data.SMS {
	public enum TaskResult : byte  {
		/// <summary>
		/// Отправлено
		/// </summary>
		Accepted = 0,

		/// <summary>
		/// Специфические ошибки SMS.ru 
		/// </summary>
		InvalidMobilePhone = 1,

		/// <summary>
		/// TextIsEmpty through TooOftenSendingSameMessage follow InvalidMobilePhone under the same
		/// heading.
		/// </summary>
		TextIsEmpty = 2,

		SenderAddressInvalid = 3,

		WapurlInvalid = 4,

		InvalidScheduleTimeFormat = 5,

		InvalidStatusQueueName  = 6,

		NotEnoughCredits = 7,

		TooOftenSendingSameMessage = 8,

		/// <summary>
		/// Системные ошибки SMS.ru 
		/// </summary>
		InvalidRequestSyntax = 9,

		InvalidLoginOrPassword = 10,

		IpAddressTemporaryLocked = 11,

		MessageDisallowedByTextOrRecipientName = 12,

		MessageCouldNotBeDelivered = 13,

		ConnectionProblem = 14,

		UnknownError = 15,

		/// <summary>
		/// not working anymore
		/// </summary>
		IgnoredAsDepricated = 16,

		Expired = 17,

		MessageTooLong = 18,

		PhoneInBlackList = 19,

		IpNotAllowed = 20,

		/// <summary>
		/// Distinct from SmsProviders.NotImplemented, which has the number 100.
		/// </summary>
		NotImplemented = 21,

		UnknownStatus = 22,
		
		UnrecognizedResponseFormat = 23,

		/// <summary>
		/// Код ошибки от провайдера smsbroker
		/// </summary>
		HighLevelError = 24,

		/// <summary>
		/// Код ошибки от провайдера smsbroker
		/// </summary>
		MessageBlockError = 25,

		/// <summary>
		/// Код ошибки от провайдера smsbroker
		/// </summary>
		TimingBlockError = 26,

		/// <summary>
		/// Код ошибки от провайдера smsbroker
		/// </summary>
		ChannelAndContentBlockError = 27,

		/// <summary>
		/// Numbers 28 and 29 are skipped.
		/// </summary>
		Postponed = 30,

		/// <summary>
		/// Numbers 110 and 111 sit apart from the error codes.
		/// </summary>
		SkipStandardConfigurations = 110,

		SkipAllConfigurations = 111
	}
}
